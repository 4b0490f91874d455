/*
 * Central switch for the main menu panels, reached through a lazily found singleton. SetActive
 * closes whichever panel is recorded as current before opening the requested one, so at most one
 * panel managed here stays open through this path. The three map entries share one LevelPickerUI
 * and differ only in the zone index set before it opens. On Start, after a completed mission and
 * once the map tutorial is done, the map for the zone just played reopens.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelControlUI : MonoBehaviour
{
    [SerializeField]
    private HeroPickerUI _heroPanel;
    [SerializeField]
    private WeaponPickerUI _weaponPanel;
    [SerializeField]
    private LevelPickerUI _levelPanel;
    [SerializeField]
    private GachaControlUI _gachaPanel;
    [SerializeField]
    private FusionUI _fusionPanel;
    [SerializeField]
    private DailyGiftManager _dailyGiftPanel;
    [SerializeField]
    private DailyMissionUI _dailyMissionPanel;
    [SerializeField]
    private AudioClip _buttonClip;

    private EPanel _currentPanel;

    private static PanelControlUI _instance;
    public static PanelControlUI Instance
    {
        get
        {
            // If the instance is requested before Awake has run, this finds the scene's
            // PanelControlUI.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PanelControlUI>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A second instance does not replace the first.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the reference, so the next access searches the scene
        // again.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Start()
    {
        // Zones 0 to 2 map to Map_1 to Map_3; any other zone keeps the Map_1 default.
        if (PlayerStages.Instance.IsMissionComplete && PlayerPrefs.GetInt("Tutorial_Map") > 0)
        {
            EPanel panel = EPanel.Map_1;
            switch (PlayerStages.Instance.CurrentZone)
            {
                case 0:
                    panel = EPanel.Map_1;
                    break;
                case 1:
                    panel = EPanel.Map_2;
                    break;
                case 2:
                    panel = EPanel.Map_3;
                    break;
            }
            SetActive(panel, true);
        }
    }

    /// <summary>
    /// Toggles whichever panel was last recorded; while that is None, ActivePanel does nothing.
    /// </summary>
    public void SetActive(bool active)
    {
        SetActive(_currentPanel, active);
    }

    public void SetActive(EPanel panel, bool active)
    {
        if (EPanel.None != _currentPanel)
        {
            ActivePanel(_currentPanel, false);
        }
        // Closing a panel records None, so the next call has nothing to close first.
        _currentPanel = active ? panel : EPanel.None;
        SoundManager.Instance.Play(_buttonClip);
        ActivePanel(panel, active);
    }

    private void ActivePanel(EPanel panel, bool active)
    {
        switch (panel)
        {
            case EPanel.Hero:
                _heroPanel.SetActive(active);
                return;
            case EPanel.Weapon:
                _weaponPanel.SetActive(active);
                return;
            case EPanel.Gacha:
                _gachaPanel.SetActive(active);
                return;
            case EPanel.Fusion:
                _fusionPanel.SetActive(active);
                return;
            case EPanel.DailyGift:
                _dailyGiftPanel.SetActive(active);
                return;
            case EPanel.DailyMission:
                _dailyMissionPanel.SetActive(active);
                return;
            case EPanel.Map_1:
                // SetZone must come before SetActive, because the picker reads the zone when it
                // opens.
                _levelPanel.SetZone(0);
                _levelPanel.SetActive(active);
                return;
            case EPanel.Map_2:
                // A locked zone leaves the picker untouched.
                if (PlayerStages.Instance.IsZoneUnlock(1))
                {
                    _levelPanel.SetZone(1);
                    _levelPanel.SetActive(active);
                }
                return;
            case EPanel.Map_3:
                if (PlayerStages.Instance.IsZoneUnlock(2))
                {
                    _levelPanel.SetZone(2);
                    _levelPanel.SetActive(active);
                }
                return;
            default:
                return;
        }
    }

    public void OpenBundle()
    {
        FindObjectOfType<BundleManager>().SetActive(true);
    }
}
