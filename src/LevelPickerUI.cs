/*
 * Drives the level-selection map for one zone: it lays out level nodes and the chest bar, shows
 * the selected level's info, and starts the chosen level. A panel controller calls SetZone and
 * then SetActive(true), so ShowZone reads the zone that was set just before. Play saves the zone,
 * level, mission data and a star snapshot on PlayerStages, then loads the level scene after a
 * short real-time delay. When the player comes back, StarEffect compares that snapshot with the
 * new star total to animate stars gained. Chest clicks from the chest bar grant the reward and
 * raise OnRewardResource or OnRewardWeapon so other panels can show it.
 */
using System.Collections;
using UnityEngine;

public class LevelPickerUI : MonoBehaviour
{
    private const string TUTORIAL_MAP = "Tutorial_Map";
    private const string ZONE_PATH = "ZoneInfos";
    private const string NULL = "Null";
    private const string ZONE = "Zone ";
    private const string CHEST = "Chest ";
    private const string MISSION = "Mission ";
    /// <summary>
    /// Star cap handed to the chest bar when it is initialised in ShowZone.
    /// </summary>
    private const float MAXSTAR = 15;

    [SerializeField]
    private LevelNodeControlUI _nodeControl;
    [SerializeField]
    private LevelInfoUI _infoPanel;
    [SerializeField]
    private LevelChestUI _chestBar;
    [SerializeField]
    private GameObject _playButton;
    [SerializeField]
    private GameObject _tutorialNode;
    [SerializeField]
    private GameObject _tutorialPlay;

    private PanelActive _panel;
    private PlayerStages _player;
    private LevelData _currentLevelData;
    /// <summary>
    /// Both indices are 0-based; -1 means no zone or level has been chosen yet.
    /// </summary>
    private int _currentZone = -1;
    private int _currentLevel = -1;
    private ZoneInfo _zoneInfo;

    /// <summary>
    /// Set by Play so that repeated taps cannot start a second load while PlayRoutine is waiting.
    /// </summary>
    private bool _loading;

    /// <summary>
    /// Raised for every non-weapon chest reward after it has been added to the player's inventory
    /// or resources.
    /// </summary>
    public System.Action<RewardData> OnRewardResource;
    public System.Action<WeaponInfo, WeaponData> OnRewardWeapon;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
        _player = PlayerStages.Instance;
    }

    public void SetActive(bool active)
    {
        if (!active)
        {
            HidePanel();
            _panel.SetActive(false);
            return;
        }
        // The zone must already be stored through SetZone, because ShowZone indexes ZoneInfos with
        // _currentZone.
        ShowZone(_currentZone);
        StarEffect();
        // The tutorial hints stay visible until the first Play stores 1 under this key.
        if (PlayerPrefs.GetInt(TUTORIAL_MAP) < 1)
        {
            _tutorialNode.SetActive(true);
            _tutorialPlay.SetActive(true);
        }
    }

    /// <summary>
    /// Runs when the map opens after a level has been played. LastStar holds the level's star total
    /// from before the run, so a gain from 1 to 3 passes both the before and after counts to the
    /// node control, which animates the two new stars. No animation runs if no mission was
    /// completed or no stars were gained.
    /// </summary>
    private void StarEffect()
    {
        if (!_player.IsMissionComplete)
        {
            return;
        }
        int totalStar = _player.ZoneInfos[_currentZone].LevelInfos[_player.CurrentLevel].TotalStars;
        int lastStar = _player.LastStar;
        if (totalStar - lastStar == 0)
        {
            return;
        }
        _nodeControl.ShowReward(_player.CurrentLevel, lastStar, totalStar);
    }

    public void SetZone(int zone)
    {
        _currentZone = zone;
    }

    public void Play()
    {
        if (_loading)
        {
            return;
        }
        _loading = true;
        if (PlayerPrefs.GetInt(TUTORIAL_MAP) < 1)
        {
            _tutorialNode.SetActive(false);
            _tutorialPlay.SetActive(false);
            // Saving the flag here hides the hints for good and stops them from coming back on the
            // next SetActive.
            PlayerPrefs.SetInt(TUTORIAL_MAP, 1);
            this.postEvent(EventID.ON_COMPLETE_TUTORIAL_HALL);
        }
        _player.IsMissionComplete = false;   
        // Snapshot of the level's star count before the run, which StarEffect compares against
        // later.
        _player.LastStar = _player.ZoneInfos[_currentZone].LevelInfos[_currentLevel].TotalStars;
        _player.CurrentZone = _currentZone;
        _player.CurrentLevel = _currentLevel;
        StartCoroutine(PlayRoutine());
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps the half-second delay running even when timeScale is zero.
    /// Scene names are numbered from 1 with five slots for each zone: zone 1, level 2 gives 1*5+2+1
    /// = "8".
    /// </summary>
    private IEnumerator PlayRoutine()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        _player.Mission = _currentLevelData;
        LoadingBetweenScenes.LoadScene((_currentZone * 5 + _currentLevel + 1).ToString());
        var weapons = PlayerWeapons.Instance.WeaponCarry;
        for (int i = 0; i < weapons.Count; i++)
        {
            // Weapon slots named "Null" are skipped, so only weapons actually carried are logged.
            if (weapons[i].name.Equals(NULL))
            {
                continue;
            }
            Analytics.Instance.WeaponCarry(weapons[i].name);
        }
        // Analytics receives 1-based zone and stage numbers.
        Analytics.Instance.StagePlay(_currentZone + 1, _currentLevel + 1);
    }

    public void HidePanel()
    {
        _currentLevel = -1;
        _infoPanel.Hide();
    }

    /// <summary>
    /// Selects the zone's playable level, sets up the node control and chest bar, and loads the
    /// info panel for that level. OpenChest and SelectLevel are passed in as callbacks.
    /// ShowLevelInfo depends on _currentLevel being set first.
    /// </summary>
    public void ShowZone(int zone)
    {        
        _currentLevel = _player.GetPlayableLevel(zone);
        _player.CurrentZone = _currentZone;
        _zoneInfo = _player.ZoneInfos[_currentZone];
        _nodeControl.SetZone(zone);
        _nodeControl.Init(_zoneInfo, SelectLevel);
        _nodeControl.SetSelectNode(_currentLevel);
        _nodeControl.SetCurrentNode(_currentLevel);
        _chestBar.Init(_zoneInfo, MAXSTAR, OpenChest);
        ShowLevelInfo();
        _playButton.SetActive(true);
        _panel.SetActive(true);
    }

    /// <summary>
    /// Two checks run before anything is granted: the chest must pass the star threshold and must
    /// not be open already. Opening is saved through PlayerStages before the reward asset is
    /// loaded, so a chest with no RewardData still counts as opened even though it grants nothing.
    /// </summary>
    private void OpenChest(int chestIndex)
    {
        if (!CanOpenChest(chestIndex))
        {
            return;
        }
        if (_zoneInfo.ChestOpened[chestIndex])
        {
            return;
        }
        _player.OpenChest(chestIndex);
        _chestBar.OpenChest(chestIndex);
        RewardData chestData = GetChestData(chestIndex).RewardData;
        if (chestData == null)
        {
            return;
        }
        switch (chestData.Type)
        {
            case RewardType.Weapon:
                // The rarity from the chest is also written onto the WeaponData that the name
                // lookup returns.
                WeaponInfo weaponInfo = PlayerWeapons.Instance.AddWeapon(chestData.WeaponName, chestData.Rarelity);
                WeaponData weaponData = PlayerWeapons.Instance.GetWeaponData(weaponInfo.Name);
                weaponData.Rarelity = chestData.Rarelity;
                if (OnRewardWeapon != null)
                {
                    OnRewardWeapon.Invoke(weaponInfo, weaponData);
                }
                break;
            case RewardType.Gold:
                PlayerResources.Instance.Add(EResource.Gold, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
            case RewardType.Diamond:
                PlayerResources.Instance.Add(EResource.Diamond, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
            case RewardType.Exp:
                PlayerResources.Instance.Add(EResource.Exp, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
            case RewardType.GoldTicket:
                PlayerResources.Instance.Add(EResource.GoldTicket, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
            case RewardType.DiamondTicket:
                PlayerResources.Instance.Add(EResource.DiamondTicket, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
            case RewardType.Item:
                PlayerItems.Instance.AddItem(chestData.Item, chestData.Amount);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                break;
            case RewardType.Character:
                // The hero name is stored in WeaponName. Its index comes from the position of the
                // matching HeroData among the assets loaded from Resources "Heroes".
                int heroIndex = Resources.LoadAll<HeroData>("Heroes").FindIndex(x => x.HeroName.Equals(chestData.WeaponName));
                PlayerHeroes.Instance.UnlockHero(heroIndex, chestData.WeaponName);
                if (OnRewardResource != null)
                {
                    OnRewardResource.Invoke(chestData);
                }
                break;
        }
    }

    /// <summary>
    /// Each chest needs three more stars than the chest before it. With 7 stars, 7/3 gives 2, so
    /// chest indices 0 and 1 pass, while index 2 needs 9 stars.
    /// </summary>
    private bool CanOpenChest(int chestIndex)
    {
        return _zoneInfo.TotalStar / 3 >= chestIndex + 1;
    }

    /// <summary>
    /// Callback from the node control. Selecting a locked level only hides the Play button and
    /// keeps the previous selection and info panel.
    /// </summary>
    private void SelectLevel(int level)
    {
        if (_player.IsLevelUnlock(level))
        {
            _currentLevel = level;
            _player.CurrentLevel = _currentLevel;
            ShowLevelInfo();
            _nodeControl.SetSelectNode(level);
            _playButton.SetActive(true);
        }
        else
        {
            _playButton.SetActive(false);
        }
    }

    private DailyGiftData GetChestData(int chestIndex)
    {
        // Chest indices are 0-based but asset names are 1-based: zone 0, chest 2 loads
        // "ZoneInfos/Zone 1/Chest 3".
        return Resources.Load<DailyGiftData>(ZONE_PATH + "/" + ZONE + (_currentZone + 1) + "/" + CHEST + (chestIndex + 1));
    }

    private void ShowLevelInfo()
    {
        // Zone 1, level 2 loads "ZoneInfos/Zone 2/Mission 3". PlayRoutine later hands this loaded
        // asset to the player as the mission.
        _currentLevelData = Resources.Load<LevelData>(ZONE_PATH + "/" + ZONE + (_currentZone + 1) + "/" + MISSION + (_currentLevel + 1));
        // Marks the mission's objectives with the player's saved progress for this level before
        // the panel shows it.
        _currentLevelData.SetClear(_player.ZoneInfos[_currentZone].LevelInfos[_currentLevel]);
        _infoPanel.Init(_currentLevelData);
        _infoPanel.Show();
    }
}
