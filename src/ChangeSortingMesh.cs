/*
 * Sets the attached mesh's sorting layer whenever enabled, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeSortingMesh : MonoBehaviour
{
    public string layerName= "UI";
    void OnEnable()
    {
        GetComponent<MeshRenderer>().sortingLayerName = layerName;      
    }
}
