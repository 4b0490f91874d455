using UnityEngine;

/// <summary>
/// This component has no behaviour; SplitBullet has its own coroutine with this name.
/// </summary>
public class SpawnAfterTime : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
