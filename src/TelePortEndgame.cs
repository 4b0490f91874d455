/*
 * Posts END_GAME with true whenever any collider enters this trigger, without filtering by tag or
 * layer.
 */
using UnityEngine;

public class TelePortEndGame : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        EventDispatcherExtendsion.postEvent(this, EventID.END_GAME, true);
    }
}
