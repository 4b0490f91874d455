/*
 * Switches the canvas to render through a camera when the camera focus event is posted. It
 * switches back to overlay rendering when the lose-focus event arrives.
 */
using UnityEngine;

public class ChangeLayerCanvasWhenFocus : MonoBehaviour {

	void Start () 
    {
        EventDispatcherExtendsion.registerListener(this, EventID.ON_FOCUS_CAMERA, delegate (Component sender, object param) {
            OnFocusCamera();
        });
        EventDispatcherExtendsion.registerListener(this, EventID.ON_LOSE_FOCUS_CAMERA, delegate (Component sender, object param) {
            OnLoseFocusCamera();
        });
    }
	
	void OnFocusCamera()
    {
        Canvas canvas = GetComponent<Canvas>();
        // In ScreenSpaceCamera mode the canvas is drawn through its world camera, instead of on
        // top of everything as in overlay mode.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
    }

    void OnLoseFocusCamera()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }
}
