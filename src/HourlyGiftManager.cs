/*
 * Runs a repeating timed gift. The next claim time is kept in a binary file under persistent data,
 * and a coroutine shows the time left until it passes, after which a highlight turns on. OnEnable
 * loads or creates that time and builds a weighted rate table from HourlyGiftData assets. Claim
 * rolls against that table, grants the chosen reward through the player singletons, restarts the
 * timer and raises events for the UI. Claim does nothing until the timer has run out, and it
 * relies on OnEnable having loaded the reward list first.
 */
using System;
using System.Text;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class HourlyGiftManager : MonoBehaviour
{
    /// <summary>
    /// _everyHour and _everyMinute are added together to give the wait between claims; with the
    /// defaults the wait is four hours.
    /// </summary>
    [SerializeField]
    private int _everyHour = 4;
    [SerializeField]
    private int _everyMinute;

    [SerializeField]
    private GameObject _highlight;

    [SerializeField]
    private Text _countdown;

    /// <summary>
    /// Local time at which the next gift becomes claimable; this is the value saved to disk.
    /// </summary>
    private DateTime _claimTime;
    private TimeSpan _elapsedTime;

    private StringBuilder _timeBuilder = new StringBuilder(5);

    private HourlyGiftData[] _rewards;
    private RateID[] _rates;
    private DescComparer _descComparer = new DescComparer();

    /// <summary>
    /// The single gate for Claim and the loop condition of the countdown coroutine.
    /// </summary>
    private bool _isTimeEnd;

    /// <summary>
    /// Subscribers receive the new claim time after each claim and the granted reward, split into
    /// resource and weapon rewards.
    /// </summary>
    public Action<DateTime> OnClaim;
    public Action<RewardData> OnRewardResource;
    public Action<WeaponInfo, WeaponData> OnRewardWeapon;

    public DateTime ClaimTime { get { return _claimTime; } }
    private static string SavePath { get { return Path.Combine(Application.persistentDataPath, "HourlyGift.dat"); } }

    private void OnEnable()
    {
        if (File.Exists(SavePath))
        {
            LoadClaimTime();
        }
        else
        {
            ResetClaimTime();
        }

        // A time already in the past, for example after the app stayed closed longer than the
        // wait, makes the gift claimable at once without starting the countdown.
        if (_claimTime <= DateTime.Now)
        {
            _isTimeEnd = true;
            _highlight.SetActive(true);
        }
        else
        {
            _isTimeEnd = false;
            StartCoroutine(TimeCountDown());
        }

        _rewards = Resources.LoadAll<HourlyGiftData>("HourlyGift");

        // Each entry's Rate is paired with its index in _rewards, so sorting _rates keeps a way
        // back to the asset; the comparer's order decides which entries the roll meets first.
        this._rates = new RateID[_rewards.Length];
        for (int i = 0; i < _rewards.Length; i++)
        {
            this._rates[i] = new RateID(i, _rewards[i].Rate);
        }
        Array.Sort(_rates, _descComparer);
    }

    public void Claim()
    {
        if (_isTimeEnd)
        {
            // The gate is cleared and the new time saved before the reward is chosen, so a second
            // call in the same frame grants nothing.
            _isTimeEnd = false;
            ResetClaimTime();

            int rdIndex = RandomRewardIndex();
            RewardData reward = _rewards[rdIndex].RewardData;
            switch (reward.Type)
            {
                case RewardType.Gold:
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.Gold, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    break;
                case RewardType.Diamond:
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.Diamond, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    break;
                case RewardType.Exp:
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.Exp, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    break;
                case RewardType.GoldTicket:
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.GoldTicket, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    break;
                case RewardType.DiamondTicket:
                    AssetSingleton<PlayerResources>.Instance.Add(EResource.DiamondTicket, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    break;
                case RewardType.Item:
                    AssetSingleton<PlayerItems>.Instance.AddItem(reward.Item, reward.Amount);
                    if (OnRewardResource != null) OnRewardResource(reward);
                    this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                    break;
                case RewardType.Weapon:
                    WeaponInfo info = AssetSingleton<PlayerWeapons>.Instance.AddWeapon(reward.WeaponName, reward.Rarelity);
                    WeaponData data = AssetSingleton<PlayerWeapons>.Instance.GetWeaponData(info.Name);
                    // The weapon's data entry gets the reward's rarity before listeners see it.
                    data.Rarelity = reward.Rarelity;
                    if (OnRewardWeapon != null) OnRewardWeapon(info, data);
                    break;
                default:
                    break;
            }

            if (OnClaim != null)
            {
                OnClaim(_claimTime);
            }
        }
    }

    /// <summary>
    /// Picks a reward by cumulative weight, comparing a roll in [0, 100) with running sums of the
    /// sorted rates. With rates 50, 30, 20 in that order, a roll of 65 passes 50 and falls under
    /// 80, so the second entry's ID is returned. If the rates sum below the roll, index 0 is
    /// returned.
    /// </summary>
    private int RandomRewardIndex()
    {
        float ran = UnityEngine.Random.Range(0f, 100f);
        float totalRate = 0f;

        for (int i = 0; i < _rates.Length; i++)
        {
            totalRate += _rates[i].Rate;
            if (ran < totalRate)
            {
                return _rates[i].ID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Updates the label every frame with the hours, minutes and seconds left, then shows zeros and
    /// the highlight once the claim time has passed.
    /// </summary>
    private IEnumerator TimeCountDown()
    {
        while (!_isTimeEnd)
        {
            _isTimeEnd = _claimTime < DateTime.Now;
            _elapsedTime = _claimTime - DateTime.Now;
            // Setting the length to zero reuses the one builder instead of allocating a new one
            // each frame.
            _timeBuilder.Length = 0;
            _timeBuilder.Capacity = 16;
            _timeBuilder.Append(_elapsedTime.Hours.ToString("00"));
            _timeBuilder.Append(':');
            _timeBuilder.Append(_elapsedTime.Minutes.ToString("00"));
            _timeBuilder.Append(':');
            _timeBuilder.Append(_elapsedTime.Seconds.ToString("00"));

            _countdown.text = _timeBuilder.ToString();
            yield return null;
        }

        _countdown.text = "00:00:00";
        _highlight.SetActive(true);
    }

    private void ResetClaimTime()
    {
        // The wait is counted from the moment of the reset, not from the previous claim time, so
        // time spent unclaimed is not carried over.
        _claimTime = DateTime.Now;
        _claimTime = _claimTime.AddHours(_everyHour);
        _claimTime = _claimTime.AddMinutes(_everyMinute);
        _highlight.SetActive(false);
        StartCoroutine(TimeCountDown());
        SaveClaimTime();
    }

    private void LoadClaimTime()
    {
        try
        {
            using (FileStream fs = File.Open(SavePath, FileMode.Open))
            using (BinaryReader reader = new BinaryReader(fs))
            {
                // The file holds a single Int64 written by SaveClaimTime with ToBinary, and
                // reading it back this way keeps the DateTime kind.
                _claimTime = DateTime.FromBinary(reader.ReadInt64());
            }
        }
        catch (EndOfStreamException)
        {
            // A file shorter than eight bytes, or a value that FromBinary rejects, starts a fresh
            // wait; other I/O errors are not caught here.
            ResetClaimTime();
        }
        catch (ArgumentException)
        {
            ResetClaimTime();
        }
    }
    private void SaveClaimTime()
    {
        // File.Create truncates any earlier file, so only the latest time is kept.
        using (FileStream fs = File.Create(SavePath))
        using (BinaryWriter writer = new BinaryWriter(fs))
        {
            writer.Write(_claimTime.ToBinary());
        }
    }
}
