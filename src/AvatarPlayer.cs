/*
 * Exposes the Image on the most recently awoken avatar through a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarPlayer : MonoBehaviour {

	public static AvatarPlayer instance;

	public Image avaImg;

	void Awake () 
	{
		instance = this;
		avaImg = GetComponent<Image>();
	}
	
	void Start () 
	{
	   	
    }
}
