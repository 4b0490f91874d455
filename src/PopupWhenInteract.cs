/*
 * Shows the interact button while any 2D collider is inside this trigger; pressing it opens a
 * popup with contentOnShow.
 */
using UnityEngine;

public class PopupWhenInteract : MonoBehaviour
{
    [TextArea]
    public string contentOnShow;

    void OnTriggerEnter2D(Collider2D collision)
    {
        InteractBtn.instance.DisplayBtn(PopupDelegate, null);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        InteractBtn.instance.HideBtn();
    }

    /// <summary>
    /// The argument is ignored; it exists to match the button's callback signature.
    /// </summary>
    public void PopupDelegate(object dummy)
    {
        AutoSingleton<PopupMessages>.Instance.Show(contentOnShow, null, null);
    }
}
