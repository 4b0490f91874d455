/*
 * Drifts the object along direction at a speed picked once, at start, between minSpeed and
 * maxSpeed.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	public Vector2 direction;
	public float maxSpeed;
	public float minSpeed;

	private float speed;

	// Use this for initialization
	void Start () 
	{
		speed = Random.Range(minSpeed, maxSpeed);
	}
	
	void Update () 
	{
		// Translate defaults to local space, so direction is relative to the object's rotation.
		transform.Translate(direction * Time.deltaTime * speed);
	}
}
