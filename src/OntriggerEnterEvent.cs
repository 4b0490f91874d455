/*
 * Invokes the Inspector-assigned event when any 2D collider enters this trigger: once only, or on
 * every entry when isTriggerMultipleTime is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class OntriggerEnterEvent : MonoBehaviour
{
    public UnityEvent act;
    public bool isTriggerMultipleTime = false;
    private bool isTriggered = false;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(isTriggered == false || isTriggerMultipleTime == true)
        {
            // Set before invoking so that later entries are blocked even if the event list is
            // empty.
            isTriggered = true;
            if(act != null)
            {
                act.Invoke();
            }
        }
    }

}
