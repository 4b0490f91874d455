/*
 * Moves a projectile in two phases. For waitTime seconds it circles a point two units above its
 * start, then it steers by angular velocity from its offset to target while moving along its right
 * axis. It destroys itself on touching anything not tagged "deadly".
 */
using UnityEngine;
using System.Collections;

public class HeatSeekerMove : MonoBehaviour
{

    public float speed = 5.0f;
    public float rotatingSpeed = 200f;
    public GameObject target;
    public Vector2 point2Target;
    public float waitTime;
    private Rigidbody2D rb;
    bool isDone;
    private Vector2 _centre;
    private float _angle;

    public float RotateSpeed = 5f;
    public float Radius = 0.1f;

    private IEnumerator Start()
    {
        rb = GetComponent<Rigidbody2D>();
        _centre = transform.position + new Vector3(0,2);
        yield return new WaitForSeconds(waitTime);
        isDone = true;
    }

    private void Update()
    {
        if (isDone)
        {
            point2Target = (Vector2)transform.position - (Vector2)target.transform.position;
            point2Target.Normalize();

            float turn = Vector3.Cross(point2Target, transform.right).z;
            rb.angularVelocity = rotatingSpeed * turn;

            rb.velocity = transform.right * speed;
        }
        else
        {
            // _angle falls over time and the offset is (sin, cos) times Radius, so the orbit
            // starts at the top of the circle and runs counterclockwise.
            _angle -= RotateSpeed * Time.deltaTime;

            var offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
            transform.position = _centre + offset;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag != "deadly")
        {
            Destroy(gameObject, 0.02f);
        }
    }
}
