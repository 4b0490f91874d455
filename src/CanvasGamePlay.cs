/*
 * Holds references to gameplay UI elements and exposes the most recently awoken canvas through a
 * static instance.
 */
using UnityEngine;

public class CanvasGamePlay : MonoBehaviour {

	public static CanvasGamePlay instance;

	public UseItemBtn[] useBtnGroup;
	public Transform goldDisplayPos;
	public Transform expDisplayPos;
	public Animator warningAnim;

	void Awake () 
	{
		instance = this;
	}

    
}
