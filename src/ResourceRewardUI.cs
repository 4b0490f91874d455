/*
 * Shows a popup for a granted reward, with name, amount and icon, whenever the hourly gift, the
 * daily gift or a map chest raises OnRewardResource. It subscribes only while enabled. The receive
 * button hides the popup and then raises RegisterOnRecieve. The CanvasGroup extension in this file
 * hides or shows UI while the GameObject stays active.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class CanvasGroupExtensions
{
    /// <summary>
    /// Hides with alpha 0 and also turns off interaction and raycast blocking, so a hidden group
    /// neither responds to taps nor blocks them.
    /// </summary>
    public static void SetActive(this CanvasGroup canvas, bool active)
    {
        canvas.alpha = active ? 1 : 0;
        canvas.interactable = active;
        canvas.blocksRaycasts = active;
    }
}

public class ResourceRewardUI : MonoBehaviour
{
    [SerializeField]
    private HourlyGiftManager _hourlyGift;
    [SerializeField]
    private DailyGiftManager _dailyGift;
    [SerializeField]
    private LevelPickerUI _levelChest;

    [SerializeField]
    private Text _name;
    [SerializeField]
    private Text _desc;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Image _border;
    [SerializeField]
    private Button _recieve;
    [SerializeField]
    private AudioClip _claimSFX;

    [Header("Icon Sprite")]
    [SerializeField]
    private Sprite _goldSprite;
    [SerializeField]
    private Sprite _diamondSprite;
    [SerializeField]
    private Sprite _expSprite;
    [SerializeField]
    private Sprite _goldTicketSprite;
    [SerializeField]
    private Sprite _diamondTicketSprite;
    [SerializeField]
    private Sprite _potionSprite;
    [SerializeField]
    private Sprite _shieldSprite;
    [SerializeField]
    private Sprite _freezeSprite;

    private PanelActive _panel;

    public System.Action RegisterOnRecieve;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
        _recieve.onClick.AddListener(() => OnRecieve());
    }

    private void OnEnable()
    {
        // Subscriptions are made in OnEnable and removed in OnDisable, so no rewards are shown
        // while this component is disabled.
        _hourlyGift.OnRewardResource += Show;
        _dailyGift.OnRewardResource += Show;
        _levelChest.OnRewardResource += Show;
    }

    private void OnDisable()
    {
        _hourlyGift.OnRewardResource -= Show;
        _dailyGift.OnRewardResource -= Show;
        _levelChest.OnRewardResource -= Show;
    }

    public void SetActive(bool active)
    {
        _panel.SetActive(active);
    }

    private void OnRecieve()
    {
        // The popup is hidden before listeners run, so a listener can show the next reward
        // straight away.
        SetActive(false);
        if (RegisterOnRecieve != null)
        {
            RegisterOnRecieve.Invoke();
        }
    }

    public void Show(RewardData data)
    {
        string resource;
        switch (data.Type)
        {
            case RewardType.Item:
                resource = AddSpacesToSentence(data.Item.ToString());
                SetItemIcon(data.Item);
                break;
            case RewardType.Character:
                // For characters the hero name travels in WeaponName, which is also used to look
                // up the hero's small icon.
                resource = data.WeaponName;
                _icon.sprite = PlayerHeroes.Instance.GetHeroData(data.WeaponName).SmallIcon;
                break;
            default:
                // Enum names become labels, for example GoldTicket becomes "Gold Ticket". Types
                // with no sprite case leave the previous icon in place.
                resource = AddSpacesToSentence(data.Type.ToString());
                SetResourceIcon(data.Type);
                break;
        }
        _name.text = resource;
        // For example, 50 gold reads "Gold x50".
        _desc.text = resource + " x" + data.Amount;
        SoundManager.Instance.Play(_claimSFX);
        SetActive(true);
    }

    private void SetResourceIcon(RewardType resource)
    {
        switch (resource)
        {
            case RewardType.Gold:
                _icon.sprite = _goldSprite;
                return;
            case RewardType.Diamond:
                _icon.sprite = _diamondSprite;
                return;
            case RewardType.Exp:
                _icon.sprite = _expSprite;
                return;
            case RewardType.GoldTicket:
                _icon.sprite = _goldTicketSprite;
                return;
            case RewardType.DiamondTicket:
                _icon.sprite = _diamondTicketSprite;
                return;
            default:
                return;
        }
    }

    private void SetItemIcon(EItem item)
    {
        switch (item)
        {
            case EItem.Potion:
                _icon.sprite = _potionSprite;
                return;
            case EItem.Shield:
                _icon.sprite = _shieldSprite;
                return;
            case EItem.Freeze:
                _icon.sprite = _freezeSprite;
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Inserts a space before each capital letter that does not already follow a space, skipping
    /// the first character: "DiamondTicket" becomes "Diamond Ticket" and "ABC" becomes "A B C". The
    /// builder's capacity of twice the length covers the case where every character gains a space.
    /// Null or whitespace-only input returns an empty string.
    /// </summary>
    private string AddSpacesToSentence(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }
        StringBuilder stringBuilder = new StringBuilder(text.Length * 2);
        stringBuilder.Append(text[0]);
        for (int i = 1; i < text.Length; i++)
        {
            if (char.IsUpper(text[i]) && text[i - 1] != ' ')
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(text[i]);
        }
        return stringBuilder.ToString();
    }
}
