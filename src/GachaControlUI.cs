/*
 * Runs a gacha panel where the player picks a gold-ticket or diamond-ticket machine, buys tickets
 * with the matching currency, and draws a weapon by spending one ticket. Ticket counts are cached
 * from the PlayerResources singleton and kept current through its change events, which are
 * subscribed in Start and removed in OnDestroy. StartGacha checks the cached count for the
 * selected machine, sets a busy flag that blocks switching and repeat draws, and starts a timed
 * Spine animation coroutine. When that coroutine ends, AddWeapon spends the ticket and
 * AddWeaponGachaCounter picks the reward. Tutorial progress lives in PlayerPrefs flags that decide
 * which hints are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class GachaControlUI : MonoBehaviour
{
    private const string CLIP_NAME = "GachaHand";
    private const string COUNT_DESC = "You have {0} ticket(s)";
    private const string TUTORIAL_BUY = "Tutorial_Ticket";
    private const string TUTORIAL_GACHA = "Tutorial_Gacha";

    private const string MACHINE_GOLD = "Gold";
    private const string MACHINE_GEM = "Gem";

    /// <summary>
    /// Gold cost of one gold ticket; Awake also writes it into the price label.
    /// </summary>
    [SerializeField]
    private int _goldPerTicket = 500;
    [SerializeField]
    private int _diamondPerTicket = 100;
    [SerializeField]
    private float _distance = 256;

    [SerializeField]
    private SkeletonGraphic _machine;

    [SerializeField]
    private Sprite _goldBG;
    [SerializeField]
    private Sprite _diamondBG;

    [SerializeField]
    private Button _activeGold;
    [SerializeField]
    private Button _deactiveGold;

    [SerializeField]
    private Button _activeDiamond;
    [SerializeField]
    private Button _deactiveDiamond;

    [SerializeField]
    private Button _buyGoldTicket;
    [SerializeField]
    private Button _buyDiamondTicket;

    [SerializeField]
    private GameObject _goldDesc;
    [SerializeField]
    private GameObject _diamondDesc;

    [SerializeField]
    private GameObject _backButton;
    [SerializeField]
    private Text _goldTicketCount;
    [SerializeField]
    private Text _diamondTicketCount;
    [SerializeField]
    private Text _goldTicketPrice;
    [SerializeField]
    private Text _diamondTicketPrice;

    [SerializeField]
    private Animation _machineAnim;

    [SerializeField]
    private GameObject _tutorialBuy;
    [SerializeField]
    private GameObject _tutorialGacha;

    [SerializeField]
    private DialogueData _dialogueData;

    [SerializeField]
    private AudioClip _buttonClip;
    [SerializeField]
    private AudioClip _machineClip;

    /// <summary>
    /// Singletons are cached in Start, so they are null during Awake and nothing in Awake may use
    /// them.
    /// </summary>
    private PlayerResources _resources;
    private PlayerWeapons _weapon;
    private PanelActive _panel;

    /// <summary>
    /// Cached copies of the ticket totals, refreshed only by the resource change events; StartGacha
    /// reads these instead of querying resources.
    /// </summary>
    private int _goldTicket;
    private int _diamondTicket;

    /// <summary>
    /// True from StartGacha until the spin coroutine finishes; it blocks machine switching and
    /// repeat draws.
    /// </summary>
    private bool _isGachaStarted;

    /// <summary>
    /// Gold is selected at start, so SwitchGold does nothing until the player has switched to
    /// diamond once.
    /// </summary>
    private EResource _gachaType = EResource.GoldTicket;

    private void Awake()
    {
        // Only the deactive buttons get listeners, because pressing the highlighted button of the
        // current machine needs no action.
        _panel = GetComponent<PanelActive>();
        _deactiveGold.onClick.AddListener(SwitchGold);
        _deactiveDiamond.onClick.AddListener(SwitchDiamond);

        _buyGoldTicket.onClick.AddListener(BuyGoldTicket);
        _buyDiamondTicket.onClick.AddListener(BuyDiamondTicket);

        _goldTicketPrice.text = _goldPerTicket.ToString();
        _diamondTicketPrice.text = _diamondPerTicket.ToString();
    }

    private void Start()
    {
        _resources = PlayerResources.Instance;
        _weapon = PlayerWeapons.Instance;

        _resources.OnGoldTicketChanged += RefreshGoldTicket;
        _resources.OnDiamondTicketChanged += RefreshDiamondTicket;

        // Initial refresh fills the labels, since the events only fire on later changes.
        RefreshGoldTicket();
        RefreshDiamondTicket();
    }

    /// <summary>
    /// Subscriptions are made in Start, which runs once, so they are released only at destroy.
    /// </summary>
    private void OnDestroy()
    {
        _resources.OnGoldTicketChanged -= RefreshGoldTicket;
        _resources.OnDiamondTicketChanged -= RefreshDiamondTicket;
    }

    public void SetActive(bool active)
    {
        // Visibility goes through PanelActive; the tutorial branches below run only when the panel
        // opens.
        _panel.SetActive(active);

        if (active)
        {
            // Buy tutorial not finished: the dialogue plays first, and its end callback shows the
            // buy hint and shows the ticket price as 0, because the tutorial purchase is free.
            if (PlayerPrefs.GetInt(TUTORIAL_BUY, 0) == 0)
            {
                // The callback is registered before Show so it is in place when the dialogue ends.
                DialogueManager.Instance.RegisterOnEnd(() =>
                {
                    _tutorialBuy.SetActive(true);
                    _goldTicketPrice.text = "0";
                });
                DialogueManager.Instance.Show(_dialogueData);
            }
            else
            {
                // Buy tutorial already done, so only the draw hint may appear, and only if that
                // step is not yet complete.
                _tutorialGacha.SetActive(PlayerPrefs.GetInt(TUTORIAL_GACHA, 0) == 0);
            }
        }
    }

    private void SwitchGold()
    {
        if (_isGachaStarted) return;
        if (_gachaType == EResource.GoldTicket) return;

        // Returning to gold shows the buy hint again while the buy tutorial flag is still 0.
        _tutorialBuy.SetActive(PlayerPrefs.GetInt(TUTORIAL_BUY, 0) < 1);

        SoundManager.Instance.Play(_buttonClip);

        _gachaType = EResource.GoldTicket;

        _machine.Skeleton.SetSkin(MACHINE_GOLD);

        _activeGold.gameObject.SetActive(true);
        _deactiveGold.gameObject.SetActive(false);

        _activeDiamond.gameObject.SetActive(false);
        _deactiveDiamond.gameObject.SetActive(true);

        _goldDesc.SetActive(true);
        _diamondDesc.SetActive(false);

        _buyGoldTicket.gameObject.SetActive(true);
        _buyDiamondTicket.gameObject.SetActive(false);
    }

    private void SwitchDiamond()
    {
        if (_isGachaStarted) return;
        if (_gachaType == EResource.DiamondTicket) return;

        // The buy hint only concerns the gold machine, so it is hidden when leaving it.
        if (_tutorialBuy.activeSelf)
        {
            _tutorialBuy.SetActive(false);
        }

        SoundManager.Instance.Play(_buttonClip);

        _gachaType = EResource.DiamondTicket;

        _machine.Skeleton.SetSkin(MACHINE_GEM);

        _activeGold.gameObject.SetActive(false);
        _deactiveGold.gameObject.SetActive(true);

        _activeDiamond.gameObject.SetActive(true);
        _deactiveDiamond.gameObject.SetActive(false);

        _goldDesc.SetActive(false);
        _diamondDesc.SetActive(true);

        _buyGoldTicket.gameObject.SetActive(false);
        _buyDiamondTicket.gameObject.SetActive(true);
    }

    /// <summary>
    /// Event handler that copies the current gold ticket total into the cache and its label.
    /// </summary>
    private void RefreshGoldTicket()
    {
        _goldTicket = _resources.Info.TicketGold;
        _goldTicketCount.text = _goldTicket.ToString();
    }

    private void RefreshDiamondTicket()
    {
        _diamondTicket = _resources.Info.TicketDiamond;
        _diamondTicketCount.text = _diamondTicket.ToString();
    }

    private void BuyGoldTicket()
    {
        // While the buy hint is visible, the first purchase completes the tutorial: no gold is
        // taken, the draw hint takes over, and the real price is shown again.
        if (_tutorialBuy.activeSelf)
        {
            PlayerPrefs.SetInt(TUTORIAL_BUY, 1);
            _tutorialBuy.SetActive(false);
            _tutorialGacha.SetActive(PlayerPrefs.GetInt(TUTORIAL_GACHA, 0) == 0);
            _goldTicketPrice.text = _goldPerTicket.ToString();
        }
        else
        {
            // If Remove fails, for example when gold is short, no ticket is added.
            if (!_resources.Remove(EResource.Gold, _goldPerTicket))
            {
                return;
            }
        }
        _resources.Add(EResource.GoldTicket, 1);
    }

    private void BuyDiamondTicket()
    {
        // Diamond tickets have no tutorial path and always cost diamonds.
        if (!_resources.Remove(EResource.Diamond, _diamondPerTicket))
        {
            return;
        }
        _resources.Add(EResource.DiamondTicket, 1);
    }

    public void StartGacha()
    {
        // The ticket check runs before the busy check, so a zero count shows the popup even while
        // a draw is running.
        if (_gachaType == EResource.DiamondTicket)
        {
            if (_diamondTicket <= 0)
            {
                PopupMessages.Instance.NotEnoughTicket();
                return;
            }
        }
        else
        {
            if (_goldTicket <= 0)
            {
                PopupMessages.Instance.NotEnoughTicket();
                return;
            }
        }

        // Blocks a second coroutine while the animation is still running.
        if (_isGachaStarted) return;

        _isGachaStarted = true;
        // Hiding the back button keeps the panel open until the spin finishes.
        _backButton.SetActive(false);
        StartCoroutine(SpineGachaRoutine());

        if (_tutorialGacha.activeSelf)
        {
            _tutorialGacha.SetActive(false);
        }
    }

    private IEnumerator SpineGachaRoutine()
    {
        SoundManager.Instance.Play(_machineClip);

        // Spin plays once on track 0, and idle is queued to loop after it ends.
        _machine.AnimationState.SetAnimation(0, "spin", false);
        _machine.AnimationState.AddAnimation(0, "idle", true, 0);

        // Realtime wait, so the 3.5 seconds pass even if Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(3.5f);

        _backButton.SetActive(true);
        _isGachaStarted = false;

        // The first completed draw marks both tutorial steps done, posts the hall-tutorial event
        // and reports tutorial step 7.
        if (PlayerPrefs.GetInt(TUTORIAL_GACHA) < 1)
        {
            PlayerPrefs.SetInt(TUTORIAL_BUY, 1);
            PlayerPrefs.SetInt(TUTORIAL_GACHA, 1);
            this.postEvent(EventID.ON_COMPLETE_TUTORIAL_HALL);
            Analytics.Instance.TutorialComplete(7);
        }

        // The ticket is spent only here, after the animation, so the reward follows the machine
        // type locked in by the busy flag.
        AddWeapon();
    }

    private IEnumerator GachaRoutine()
    {
        _machineAnim.Play(CLIP_NAME);

        float startY = Input.mousePosition.y;
        float distance = startY;

        float timer = 0;

        while (timer < 1)
        {
            if (Input.GetMouseButtonUp(0))
            {
                timer = 1;
            }
            else
            {
                distance = startY - Input.mousePosition.y;
                if (distance < 0) distance = 0;
                timer = distance / _distance;

                if (timer > 0.95f)
                {
                    timer = 1;
                    SoundManager.Instance.Play(_machineClip);
                    AddWeapon();
                }
                else
                {
                    _machineAnim[CLIP_NAME].normalizedTime = timer;
                    yield return null;
                }
            }
        }
        _machineAnim[CLIP_NAME].normalizedTime = 0;
        yield return new WaitForEndOfFrame();
        _machineAnim.Stop(CLIP_NAME);
    }

    private void AddWeapon()
    {
        // The actual ticket is removed here; if none can be removed, no reward or mission progress
        // is given.
        if (!_resources.Remove(_gachaType, 1)) return;
        AddWeaponGachaCounter();

        PlayerMissions.Instance.PlayGachapon();
    }

    /// <summary>
    /// Chooses the reward for the selected machine. The first diamond draw ever gives an epic
    /// Plunger without touching the counter. After that, each machine counts draws and grants a
    /// fixed Glock when its counter is above 10. Starting from 0, draws 1 to 11 raise the counter
    /// to 11, draw 12 resets it to 0 and gives the Glock, and the cycle repeats. Draws that get no
    /// fixed reward fall through to a random weapon from AddWeaponFromGacha.
    /// </summary>
    private WeaponInfo AddWeaponGachaCounter()
    {
        bool isDiamond = (_gachaType == EResource.DiamondTicket);
        if (isDiamond)
        {
            if (!_resources.GachaDiamondReward)
            {
                _resources.GachaDiamondReward = true;
                // The flag is set before the weapon is added, so this epic reward is handed out
                // only once.
                return _weapon.AddWeapon("Plunger", ERare.EPIC);
            }
            else
            {
                if (_resources.GachaDiamondCount > 10)
                {
                    _resources.GachaDiamondCount = 0;
                    return _weapon.AddWeapon("Glock", ERare.EPIC);
                }
                else
                {
                    _resources.GachaDiamondCount += 1;
                }
            }
        }
        else
        {
            if (_resources.GachaGoldCount > 10)
            {
                _resources.GachaGoldCount = 0;
                return _weapon.AddWeapon("Glock", ERare.RARE);
            }
            else
            {
                _resources.GachaGoldCount += 1;
            }
        }
        // Reached only when no fixed reward was returned above.
        return _weapon.AddWeaponFromGacha(isDiamond);
    }
}
