/*
 * Pops up a reward panel that describes a newly gained weapon. Daily gifts, hourly gifts, level
 * chests and the inventory call Show through events that are subscribed while this object is
 * enabled. Show fills the name, icon, rarity border, base stats and passives, plays the claim
 * sound and opens the panel. The receive button runs RegisterOnRecieve, if set, and then closes
 * the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeaponRewardUI : MonoBehaviour
{
    [SerializeField]
    private InventoryUI _inventory;
    [SerializeField]
    private LevelPickerUI _levelChest;
    [SerializeField]
    private DailyGiftManager _dailyGift;
    [SerializeField]
    private HourlyGiftManager _hourlyGift;

    [SerializeField]
    private Text _name;
    [SerializeField]
    private Image _icon, _border;
    [SerializeField]
    private UpgradeUI _upgrade;
    [SerializeField]
    private WeaponEffectUI _effect;

    [SerializeField]
    private Button _recieve;

    [SerializeField]
    private AudioClip _claimSFX;

    private PanelActive _canvas;

    public Action RegisterOnRecieve;

    private void Awake()
    {
        _canvas = GetComponent<PanelActive>();
        _recieve.onClick.AddListener(OnRecieve);
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means Show is called only while
        // this object is enabled.
        _dailyGift.OnRewardWeapon += Show;
        _inventory.OnAddNewWeapon += Show;
        _levelChest.OnRewardWeapon += Show;
        _hourlyGift.OnRewardWeapon += Show;
    }

    private void OnDisable()
    {
        _dailyGift.OnRewardWeapon -= Show;
        _inventory.OnAddNewWeapon -= Show;
        _levelChest.OnRewardWeapon -= Show;
        _hourlyGift.OnRewardWeapon -= Show;
    }

    public void SetActive(bool active)
    {
        _canvas.SetActive(active);
    }

    private void OnRecieve()
    {
        RegisterOnRecieve?.Invoke();

        SetActive(false);
    }

    public void Show(WeaponInfo info, WeaponData data)
    {
        _name.text = data.name;
        _icon.sprite = data.Icon;
        _border.sprite = _inventory.GetBorder(data.Rarelity);
        // Passing false hides the upgrade button and handles, so only the base stats show.
        _upgrade.Init(data, false);
        _effect.Init(info.Passives);
        SoundManager.Instance.Play(_claimSFX);
        SetActive(true);
    }
}
