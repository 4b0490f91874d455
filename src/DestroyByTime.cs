using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float time = 2f;

    // Use this for initialization
    void Start ()
    {
        // A time of 0 destroys the object at the end of this frame.
        Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
