/*
 * Moves a 2D camera toward a target with damped easing, clamped between two marker transforms, and
 * runs a focus mode. Focus mode pauses the game, tweens the camera to an object and moves that
 * object's renderers onto the mask's sorting layer. FocusTarget sets isFocus, which makes Update
 * stop following so it does not override the tween. OffFocus puts every recorded sorting layer
 * back and restores the time scale and the gameplay canvas. Tutorial wraps FocusTarget and swaps
 * the follow target for the focused object until OffTutorial brings back the saved one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// A simple class for following a target during play
public class CameraFollow : MonoBehaviour
{

    public Transform target;   

    public float m_DampTime = 10;      
	public float m_XOffset;    
    public float m_YOffset;    
    public Transform maxPos;    
    public Transform minPos;
    public SpriteRenderer focusMask;   

    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is the one other scripts
    /// reach.
    /// </summary>
    public static CameraFollow instance; 
    public bool isFocus = false;
    public GameObject focusTest;
    public List<GameObject> highLightObjTest;
    public Transform backUpTarget;
    private float margin = 0.1F; 
    /// <summary>
    /// Maps each renderer moved onto the mask layer to the sorting layer it had first, so OffFocus
    /// can put it back.
    /// </summary>
    public Dictionary<Renderer, string> listMeshRenderer = new Dictionary<Renderer, string>();
    /// <summary>
    /// True outside a tutorial; it makes OffTutorial restore things once per Tutorial call.
    /// </summary>
    private bool tutorialDone = true;

    void Awake()
    {
        instance = this;
        focusMask.enabled = false;
    }


    private void Update()
    {
        if (isFocus)
        {
            return;
        }

        if (target)
		{
            float camX = target.position.x + m_XOffset;
            float camY = target.position.y + m_YOffset;

            // The Lerp factor is (1/m_DampTime)*deltaTime, so with m_DampTime 10 at 60 fps the
            // camera closes about 0.0017 of the gap each frame; the clamp keeps the result between
            // the min and max marker positions.
            camX = Mathf.Clamp(Mathf.Lerp(transform.position.x, camX, (1f / m_DampTime) * Time.deltaTime), minPos.position.x, maxPos.position.x);      
		    camY = Mathf.Clamp(Mathf.Lerp(transform.position.y, camY, (1f / m_DampTime) * Time.deltaTime), minPos.position.y, maxPos.position.y);          

            // Z is fixed at -100, whatever depth the camera had before.
            transform.position = new Vector3(camX, camY, -100f);
		}
    }

    [ContextMenu("Tut")]
    public void TestTutorial()
    {
        Tutorial(focusTest, highLightObjTest, () => { Time.timeScale = 1f;  isFocus = false; });
        this.registerListener(EventID.ON_CHANGE_PLAYER_HEALTH_TRACK, (sender, param) => { 
            OffTutorial();
            
        });
    }

    public void Tutorial(GameObject focustarget, List<GameObject> listHighlightObj, System.Action act)
    {
        CanvasGamePlay.instance.gameObject.SetActive(false);
        tutorialDone = false;
        FocusTarget(focustarget, act, true);
        // Saved after FocusTarget, so OffTutorial can return to the object that was followed
        // before the tutorial.
        backUpTarget = target;
        target = focustarget.transform;
        foreach (var obj in listHighlightObj)
        {
            ChangeLayer(obj);
        }
    }

    public void OffTutorial()
    {
        if (!tutorialDone)
        {
            tutorialDone = true;
            target = backUpTarget;
            OffFocus();
            CanvasGamePlay.instance.gameObject.SetActive(true);
        }       
    }

    public void FocusTarget(GameObject target, System.Action act, bool isUseFocusMask, float time = 2f)
    {
        
        // Time is stopped here; SetUpdate(true) on the tween below makes it run on unscaled time,
        // so the camera still moves.
        Time.timeScale = 0f;
        CanvasGamePlay.instance.gameObject.SetActive(false);
        this.postEvent(EventID.ON_LOSE_FOCUS);
        if (isUseFocusMask)
        {
            focusMask.enabled = true;
        }
        else
        {
            focusMask.enabled = false;
        }
        
        Vector3 focusPos = target.transform.position;
       
        focusPos.z = transform.position.z;
        // When the move ends, the callback runs first; then, if the mask is used, the focused
        // object's renderers are moved onto the mask layer.
        transform.DOMove(focusPos, time).OnComplete(() =>
        {
            if (act != null)
            {
                act();
            }
           
            if (isUseFocusMask)
            {
                ChangeLayer(target);
            }

        }).SetUpdate(true);
        DOTween.timeScale = 1f;
        isFocus = true; 
        
    }

    private void ChangeLayer(GameObject target)
    {
        var maskLayer = focusMask.sortingLayerName;
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>();       
        foreach (var renderer in renderers)
        {           
            // Only the first sighting is stored, so calling ChangeLayer again on the same renderer
            // keeps its original layer rather than the mask layer.
            if (!listMeshRenderer.ContainsKey(renderer))
            {
                listMeshRenderer.Add(renderer, renderer.sortingLayerName);
            }                
            renderer.sortingLayerName = maskLayer;
        }
    }

    public void OffFocus(bool returnTimeScale= true)
    {       
        foreach (var entry in listMeshRenderer)
        {
            // An exception while restoring one entry is caught and ignored, so the remaining
            // renderers are still restored.
            try
            {
                if (entry.Key != null)
                {
                    entry.Key.sortingLayerName = entry.Value;
                }              
            }
            catch (System.Exception)
            {
            }
          
        }
        listMeshRenderer.Clear();
        focusMask.enabled = false;
        // Passing false leaves the time scale unchanged, for callers that set it themselves.
        if(returnTimeScale)
        Time.timeScale = 1f;
        isFocus = false;
        CanvasGamePlay.instance.gameObject.SetActive(true);
    }

}
