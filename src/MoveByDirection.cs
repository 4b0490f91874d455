using UnityEngine;

/// <summary>
/// Moves along local up at speed units per second, independent of frame rate.
/// </summary>
public class MoveByDirection : MonoBehaviour
{
    public float speed = 3f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Translate(Vector3.up * Time.deltaTime * speed);
    }
}
