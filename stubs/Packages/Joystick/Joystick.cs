// Stand-in for the on-screen Joystick (Joystick Pack asset): its axes are set by the host's joystick input.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    private Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    /// <summary>Host hook: pushes the stick to (x, y); like the handle, the input is kept inside the unit circle.</summary>
    public void SetAxes(float x, float y)
    {
        input = new Vector2(x, y);
        if (input.magnitude > 1f) input = input.normalized;
    }
}
