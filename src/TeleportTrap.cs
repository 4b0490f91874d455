/*
 * Paired gate: an object on a matching layer that enters is moved to otherGate. The receiving gate
 * ignores entries until a matching object leaves it.
 */
using UnityEngine;

public class TeleportTrap : MonoBehaviour
{
    public TeleportTrap otherGate;
    public bool needExit =false;
    public LayerMask layermask;
    public void OnTeleport()
    {
        needExit = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!needExit)
        {
            var currLayer = other.gameObject.layer;
            if (((1 << currLayer) & layermask) != 0)
            {
                // The destination is flagged before the move, so the object landing in its trigger
                // is not sent straight back.
                otherGate.OnTeleport();
                other.gameObject.transform.position = otherGate.transform.position;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        var currLayer = other.gameObject.layer;
        if (((1 << currLayer) & layermask) != 0)
        {
            // Any matching object leaving clears the flag, which re-arms this gate.
            if (needExit)
                needExit = false;
        }
    }

}
