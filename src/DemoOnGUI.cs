using UnityEngine;

/// <summary>
/// Demo on GUI.
/// </summary>
public class DemoOnGUI : MonoBehaviour {

    /// <summary>
    /// OnGUI
    /// </summary>
    void OnGUI()
    {
        // Runs on every OnGUI event, so it logs many times per frame.
        print("You clicked the button!");
    }
}
