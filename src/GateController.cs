using UnityEngine;

/// <summary>
/// A room gate: blocks the way until the room's last wave is cleared, with one look per zone.
/// </summary>
public class GateController : MonoBehaviour
{
    private const string OPEN_TRIGGER = "Open";

    [SerializeField] private SpriteRenderer _renderer;
    [SerializeField] private Sprite _white, _blue, _violet;
    [SerializeField] private Collider2D _blocker;
    [SerializeField] private Animator _animator;

    public void SetSkinGate(string bgTag)
    {
        switch (bgTag)
        {
            case "white":
                _renderer.sprite = _white;
                break;
            case "blue":
                _renderer.sprite = _blue;
                break;
            case "violet":
                _renderer.sprite = _violet;
                break;
        }
    }

    public void OpenGate()
    {
        _blocker.enabled = false;
        _animator.SetTrigger(OPEN_TRIGGER);
    }
}
