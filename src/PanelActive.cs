/*
 * Shows or hides a panel by firing the Show or Hide trigger on its Animator.
 */
using UnityEngine;

public class PanelActive : MonoBehaviour
{
    private readonly static int SHOW_HASH = Animator.StringToHash("Show");
    private readonly static int HIDE_HASH = Animator.StringToHash("Hide");
    private Animator _anim;

    private void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    public void SetActive(bool active)
    {
        // Clearing a pending Hide keeps it from firing after Show.
        if (active)
            _anim.ResetTrigger(HIDE_HASH);
        _anim.SetTrigger(!active ? HIDE_HASH : SHOW_HASH);
    }
}
