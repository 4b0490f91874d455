/*
 * Moves a projectile along an arc from its current position to a target point, then destroys
 * itself. Fire records the start and target and spawns a target marker. Update advances a
 * straight-line "virtual" point and lifts the visible object above it by a sine hump. The shadow
 * follows the virtual point. OnDestroy removes the marker.
 */
using UnityEngine;

public class ParabolMove : MonoBehaviour
{
    Vector2 originPoint;
    Vector2 aimPoint;
	Vector2 myVirtualPosition;
	Vector2 myPreviousPosition;
	float counter = 0; //to animate the distance.
    public float speedUpOverTime = 0.5f;
	public float ballisticOffset = 0.5f;
    Collider2D col;
    public float speed;

    public bool freezeRotation = false;
    GameObject targetPoint;
    public GameObject shadow;

	void Awake(){
		col = GetComponentInChildren <Collider2D>();
		// The collider stays off during flight so it cannot hit anything before reaching the
		// target column.
		col.enabled = false;
	}

	void Start ()
	{
	}
	
    void Update()
    {
        float distanceX = Mathf.Abs(transform.position.x - aimPoint.x);
        if (distanceX < 0.2f) //0.2f: prevent trigger enemy true
        {
            col.enabled = true;
        }

        counter += Time.deltaTime;
        // speed grows by speedUpOverTime per second, so progress accelerates over the flight.
        speed += Time.deltaTime * speedUpOverTime;
        Vector2 originDistance = aimPoint - originPoint;
        // Measured from last frame's virtual point, because myVirtualPosition is updated on the
        // next line.
        Vector2 distanceToAim = aimPoint - myVirtualPosition;
        // Progress t = counter*speed/distance, clamped to 0..1 by Lerp; e.g. distance 4, speed 2
        // after 1 s gives t = 0.5, the midpoint.
        myVirtualPosition = Vector2.Lerp(originPoint, aimPoint, counter * speed / originDistance.magnitude);
        transform.position = AddBallisticOffset(originDistance.magnitude, distanceToAim.magnitude);
        // Faces the sprite along this frame's movement; requires myPreviousPosition from Fire or
        // the last frame.
        LookAtDirection2D((Vector2)transform.position - myPreviousPosition);
        myPreviousPosition = transform.position;
        if(shadow != null)
        {
            shadow.transform.position = myVirtualPosition;
            shadow.transform.rotation = Quaternion.identity;
        }
       

        if (Vector2.Distance(transform.position, aimPoint) < 0.05f)
        {
            LookAtDirection2D(Vector2.down);
            this.enabled = false;
            Destroy(this.gameObject);
        }
   }

    void OnDestroy()
    {
        Destroy(targetPoint);
    }

	void LookAtDirection2D(Vector2 direction)
	{
        if(freezeRotation == false)
        {
            float rotZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
        }
	}

	Vector2 AddBallisticOffset (float originDistance, float distanceToAim)
	{
		if (ballisticOffset > 0) {
			// Progress 0 to 1 mapped onto half a sine wave: zero at both ends, peak at the middle.
			// E.g. distance 4, offset 0.5, halfway gives 1*4*0.5 = 2 units up.
			float ballistic = Mathf.Sin (Mathf.PI * ((originDistance - distanceToAim) / originDistance));
			ballistic *= originDistance;
            return myVirtualPosition + ballisticOffset * ballistic * Vector2.up;
		}
		return myVirtualPosition;
	}

    public void Fire(Vector2 tarPos)
    {
        myPreviousPosition = transform.position;
        originPoint = transform.position;
        myVirtualPosition = transform.position;
		myPreviousPosition = transform.position;

        aimPoint = tarPos;           

        // Marker at the aim point; it is destroyed together with this object in OnDestroy.
        targetPoint = Instantiate(Preload.instance.targetPointPrefab, aimPoint, Quaternion.identity);

        this.enabled = true; //enable script to start moving
        col = GetComponentInChildren<Collider2D>();
    }
}
