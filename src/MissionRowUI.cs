/*
 * Shows one mission objective as a description, a "current/target" counter and a star. The star
 * always starts off in Init and turns on only when SetStar is called, so the caller controls when
 * completion is revealed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRowUI : MonoBehaviour
{
    [SerializeField]
    private Image _star;
    [SerializeField]
    private Text _desc;
    [SerializeField]
    private Text _value;
    [SerializeField]
    private Animation _anim;
    [SerializeField]
    private SpriteData _spriteData;

    private bool _isClear;

    private static int RewardHash = Animator.StringToHash("Reward");
    private const string Slash = "/";

    public void Init(MissionInfo data)
    {
        _isClear = data.IsClear;
        _star.sprite = _spriteData.SpriteOff;
        _desc.text = data.Decs;
        // Shovel missions always show 1 as the current count; for example, a target of 3 is shown
        // as "1/3".
        if (data.Type == EMissionLevel.Use_Weapon_Shovel)
        {
            _value.text = 1 + Slash + data.Target;
        }
        else
        {
            _value.text = data.Current + Slash + data.Target;
        }
    }

    public void SetStar()
    {
        _star.sprite = _isClear ? _spriteData.SpriteOn : _spriteData.SpriteOff;
    }

    /// <summary>
    /// Plays the row's animation only for cleared missions.
    /// </summary>
    public void ShowReward()
    {
        if (_isClear)
        {
            _anim.Play();
        }
    }
}
