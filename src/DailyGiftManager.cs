using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily login gift calendar: gift n is the one of the n-th calendar day since the calendar
/// started, and a new calendar starts once every gift's day has passed. Each day's gift can be
/// claimed once that day.
/// </summary>
public class DailyGiftManager : MonoBehaviour
{
    private const string GIFT_PATH = "DailyGift";
    private const string DAY = "Day ";

    [SerializeField]
    private RewardInfoAva[] _days;
    [SerializeField]
    private GameObject[] _received;
    [SerializeField]
    private Button _claim;
    [SerializeField]
    private Text _dayText;

    /// <summary>
    /// Icons indexed by (int)RewardType for Gold to DiamondTicket and by (int)EItem for items;
    /// weapons and heroes use their own icons.
    /// </summary>
    [SerializeField]
    private Sprite[] _resourceIcons;
    [SerializeField]
    private Sprite[] _itemIcons;

    private DailyGiftData[] _gifts;
    private DailyGiftTimeData _time;
    private PanelActive _panel;

    public Action<RewardData> OnRewardResource;
    public Action<WeaponInfo, WeaponData> OnRewardWeapon;

    private static string SavePath { get { return Path.Combine(Application.persistentDataPath, "DailyGift.dat"); } }

    /// <summary>
    /// 0-based index of today's gift.
    /// </summary>
    private int Day { get { return (_time.CurrentDay - _time.StartDay).Days; } }

    private bool CanClaim { get { return _time.RewardDay < _time.CurrentDay; } }

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
        _claim.onClick.AddListener(Claim);

        _gifts = Resources.LoadAll<DailyGiftData>(GIFT_PATH);
        if (File.Exists(SavePath))
        {
            _time = SaveLoad.LoadClass<DailyGiftTimeData>(SavePath);
        }
        else
        {
            _time = new DailyGiftTimeData();
            _time.StartDay = DateTime.Now.Date;
        }
        CheckDay();
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            CheckDay();
            Refresh();
        }
        _panel.SetActive(active);
    }

    public void Claim()
    {
        CheckDay();
        if (!CanClaim)
        {
            return;
        }
        // Saved before the reward is granted, so a second claim the same day is refused.
        _time.RewardDay = _time.CurrentDay;
        SaveLoad.SaveClass(SavePath, _time);

        int day = Day;
        Grant(_gifts[day].RewardData);
        Analytics.Instance.DailyGift(day + 1);
        Refresh();
    }

    /// <summary>
    /// Moves to today; a calendar whose last day has passed (or a clock set back before its start)
    /// starts again with today as day 1.
    /// </summary>
    private void CheckDay()
    {
        _time.CurrentDay = DateTime.Now.Date;
        if (Day >= _gifts.Length || Day < 0)
        {
            _time.StartDay = _time.CurrentDay;
        }
        SaveLoad.SaveClass(SavePath, _time);
    }

    public void Grant(RewardData reward)
    {
        switch (reward.Type)
        {
            case RewardType.Item:
                PlayerItems.Instance.AddItem(reward.Item, reward.Amount);
                this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                break;
            case RewardType.Character:
                if (!PlayerHeroes.Instance.IsBoughtHero(reward.WeaponName))
                {
                    int heroIndex = Array.FindIndex(Resources.LoadAll<HeroData>("Heroes"), x => x.HeroName.Equals(reward.WeaponName));
                    PlayerHeroes.Instance.UnlockHero(heroIndex, reward.WeaponName);
                }
                break;
            case RewardType.Weapon:
                WeaponInfo info = PlayerWeapons.Instance.AddWeapon(reward.WeaponName, reward.Rarelity);
                if (OnRewardWeapon != null)
                {
                    OnRewardWeapon(info, PlayerWeapons.Instance.GetWeaponData(info));
                }
                return;
            default:
                // RewardType starts with the five EResource values, in the same order.
                PlayerResources.Instance.Add((EResource)reward.Type, reward.Amount);
                break;
        }
        if (OnRewardResource != null)
        {
            OnRewardResource(reward);
        }
    }

    private void Refresh()
    {
        int day = Day;
        for (int i = 0; i < _days.Length; i++)
        {
            RewardData reward = _gifts[i].RewardData;
            bool isSingle = reward.Type == RewardType.Weapon || reward.Type == RewardType.Character;
            _days[i].SetupAva(GetIcon(reward), isSingle ? -1 : reward.Amount);
            _received[i].SetActive(i < day || (i == day && !CanClaim));
        }
        _dayText.text = DAY + (day + 1);
        _claim.interactable = CanClaim;
    }

    private Sprite GetIcon(RewardData reward)
    {
        switch (reward.Type)
        {
            case RewardType.Item:
                return _itemIcons[(int)reward.Item];
            case RewardType.Weapon:
                return PlayerWeapons.Instance.GetWeaponData(reward.WeaponName).Icon;
            case RewardType.Character:
                return PlayerHeroes.Instance.GetHeroData(reward.WeaponName).SmallIcon;
            default:
                return _resourceIcons[(int)reward.Type];
        }
    }
}
