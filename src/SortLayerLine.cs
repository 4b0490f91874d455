using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// This component has no behaviour; both callbacks are empty.
/// </summary>
public class SortLayerLine : MonoBehaviour
{
   
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
