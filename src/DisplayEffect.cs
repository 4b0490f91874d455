/*
 * Spawns effect prefabs inside a child container found at Start, copying this object's local scale
 * onto them. Each effect can optionally be destroyed after a delay.
 */
using UnityEngine;

public class DisplayEffect : MonoBehaviour {

    private Transform effectContainer;
	
	void Start () 
    {
        effectContainer = GetComponentInChildren<AutoSortInRunTime>().objectCheck;
    }
	
	public GameObject SetEffect(GameObject effectPrefab, float time = 0)
    {
        var effect = Instantiate(effectPrefab,effectContainer);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = transform.localScale;
        // A time of 0 schedules no destruction, so the effect stays until something else removes
        // it.
        if(time != 0)
        {
            Destroy(effect, time);
        }
        return effect;
    }
}
