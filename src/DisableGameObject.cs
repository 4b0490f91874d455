using UnityEngine;

public class DisableGameObject : MonoBehaviour {

    public GameObject[] gameObjectNeedActive;

	void Awake () 
    {
        // Every listed object is deactivated in Awake, before any Start runs.
        foreach(var game in gameObjectNeedActive)
        {
            game.SetActive(false);
        }
	}
}
