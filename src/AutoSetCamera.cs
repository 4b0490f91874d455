/*
 * Points the attached Canvas at the main camera when the object awakes.
 */
using UnityEngine;

public class AutoSetCamera : MonoBehaviour {

	void Awake()
	{
		GetComponent<Canvas>().worldCamera = Camera.main;
	}
}
