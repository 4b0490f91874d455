/*
 * Each frame, turns radiusCol on while a small box at this position overlaps something in mask.
 */
using UnityEngine;

public class DetectGrass : MonoBehaviour {

    public Collider2D radiusCol;
    public LayerMask mask;
	
	// Update is called once per frame
	void Update ()
    {
        if(Time.deltaTime % 2f == 0)
        {
            return;
        }
        Detect();
    }

    void Detect()
    {
        // A 0.3 box cast with zero distance works as an overlap test at the current position.
        RaycastHit2D hit =  Physics2D.BoxCast(transform.position, Vector2.one * 0.3f, 0, Vector2.down, 0f, mask);
        if (hit)
        {
            radiusCol.enabled = true;
        }
        else
        {
            radiusCol.enabled = false;
        }
    }
}
