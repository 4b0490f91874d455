/*
 * Calls OnPlayerEnter on myRoom every time an object tagged Player enters this trigger, including
 * repeat entries.
 */
using UnityEngine;

public class TriggerRoom : MonoBehaviour
{
    public RoomManager myRoom;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            myRoom.OnPlayerEnter();
        }
    }
}
