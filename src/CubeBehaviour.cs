/*
 * Zeroes the rigidbody's linear and angular velocity each time the object is enabled.
 */
using UnityEngine;

public class CubeBehaviour : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }
}
