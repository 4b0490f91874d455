/*
 * Deactivates each object listed in gameObjectNeedActive during Awake.
 */
using UnityEngine;

public class DisableGameObject : MonoBehaviour {

    public GameObject[] gameObjectNeedActive;

	void Awake () 
    {
        foreach(var go in gameObjectNeedActive)
        {
            go.SetActive(false);
        }
	}
}
