/*
 * Holds empty press, hold and release handlers and an empty Start and Update.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnPress()
    {

    }

    public void OnHold()
    {

    }

    public void OnRelease()
    {

    }
}
