/*
 * Plays a dialogue sequence when an object tagged Player enters this trigger. An auto-triggered
 * point pauses time and starts the dialogue at once. Any other point switches to its active sprite
 * and shows an interact button whose callback starts the same dialogue. When the dialogue ends,
 * the registered callback runs eventOnEnd and restores the time scale.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TriggerStory : MonoBehaviour
{
    public DialogueData[] dialogDatas;
    public Event evt;

    public UnityEvent eventOnEnd;

    public bool isOnTriggerActive;
    private SpriteRenderer spRenderer;

    public Sprite inActiveSp;
    public Sprite activeSp;

    private void Awake()
    {
        spRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an object tagged Player reaches the story point.
        if (collision.gameObject.tag != "Player") return;
        if (isOnTriggerActive)
        {
            // Time is frozen only on this automatic path; the end callback in ActiveTrigger sets
            // it back to 1.
            Time.timeScale = 0;
            ActiveTrigger();
            return;
        }
        if (spRenderer != null)
        {
            spRenderer.sprite = activeSp;
        }
        InteractBtn.instance.DisplayBtn(OnInteract, null);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;
        // Auto-triggered points never showed the button or swapped the sprite, so exiting one has
        // nothing to undo.
        if (isOnTriggerActive)
        {
            return;
        }

        InteractBtn.instance.HideBtn();

        if (spRenderer != null)
        {
            spRenderer.sprite = inActiveSp;
        }
    }

    public void OnInteract(object dummy)
    {
        ActiveTrigger();
    }

    public void ActiveTrigger()
    {
        // The end callback is registered before Show, so it is already in place when the dialogue
        // starts.
        DialogueManager.Instance.RegisterOnEnd(() =>
        {
            if (eventOnEnd != null)
            {
                eventOnEnd.Invoke();
                // The object is destroyed only when eventOnEnd is non-null.
                Destroy(this.gameObject);
            }
            Time.timeScale = 1f;
        });

        DialogueManager.Instance.Show(dialogDatas);
    }

}
