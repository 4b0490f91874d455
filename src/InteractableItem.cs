/*
 * Offers its panel through the shared interact button while something is inside its trigger.
 * Entering shows the button and swaps the renderer for the highlight object, leaving hides both,
 * and a click opens panel.
 */
using UnityEngine;

public class InteractableItem : MonoBehaviour {
    public EPanel panel;
    public GameObject highlighObj;
    Renderer render;
    private void Awake()
    {
        render = GetComponent<Renderer>();
        if (highlighObj)
        {
            highlighObj.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        InteractBtn.instance.DisplayBtn(PopupDelegate,null);
        if (highlighObj != null)
        {
            highlighObj.SetActive(true);
            render.enabled = false;
        }
           
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        InteractBtn.instance.HideBtn();

        if (highlighObj)
        {
            highlighObj.SetActive(false);
            render.enabled = true;
        }
    }

    /// <summary>
    /// Virtual, so subclasses can run something else on click.
    /// </summary>
    public virtual void PopupDelegate(object dummy)
    {
        PanelControlUI.Instance.SetActive(panel, true);
    }

}
