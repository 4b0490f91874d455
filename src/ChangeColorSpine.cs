/*
 * From the inspector context menu, tints the mesh's material with the chosen color.
 */
using UnityEngine;

public class ChangeColorSpine : MonoBehaviour {
    public Color color;

    [ContextMenu("Change")]
    public void ChangeColor()
    {
        GetComponent<MeshRenderer>().material.color = color;
    }
}
