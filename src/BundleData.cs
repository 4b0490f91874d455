/*
 * Tracks two timed offers, explosion and ticket, plus a one-time starter pack, and picks which
 * bundle panel to show. BundleRemaining holds the two deadlines and is loaded from or saved to
 * Bundle.dat in persistent data; Awake may move the deadlines forward, and OnDisable saves them
 * again. Start compares the deadlines with the clock to set the flags, then FreshPanel turns on
 * the matching panel. SetActive shows the panel and runs the countdown coroutine, and the Buy
 * methods hand purchases to the shop's IAP object.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BundleRemaining
{
    /// <summary>
    /// Field initializers run at construction, so a fresh record gives the explosion offer two days
    /// and the ticket offer one day from then; a loaded file replaces both.
    /// </summary>
    public DateTime ExplosionDate = DateTime.Now.AddDays(2);
    public DateTime TicketDate = DateTime.Now.AddDays(1);
}

public class BundleManager : MonoBehaviour
{
    #region Param

    [SerializeField]
    private GameObject _icon;

    [SerializeField]
    private ScrollSnapUI _starter;

    [SerializeField]
    private ScrollSnapUI _panelNoStarter;

    [SerializeField]
    private GameObject _starterOnly;

    [SerializeField]
    private GameObject _starterExplosion;

    [SerializeField]
    private GameObject _starterTicket;

    [SerializeField]
    private GameObject _panelExplosion;

    [SerializeField]
    private GameObject _panelTicket;

    [SerializeField]
    private Text[] _explosionRemaining;

    [SerializeField]
    private Text[] _ticketRemaining;

    private PanelActive _panelActive;

    private BundleRemaining _time = new BundleRemaining();

    private bool _isStarterPack = false;
    private bool _isExplosion = false;
    private bool _isTicket = false;
    private bool _isExpired = false;
    /// <summary>
    /// Static, so it counts Start calls across every instance in this session rather than per
    /// object.
    /// </summary>
    private static int _comebackHall;
    private Coroutine _countDown;

    private const string EXPIRED = "Time Remaining 00:00:00";
    private const string BOUGHT_STARTER = "Starter_Pack";

    private static string ChoosePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "Bundle.dat");
        }
    }
    #endregion

    void Awake()
    {
        _panelActive = GetComponent<PanelActive>();
        // On first run the default deadlines are written out so later sessions reuse them.
        if (File.Exists(ChoosePath))
            _time = SaveLoad.LoadClass<BundleRemaining>(ChoosePath);
        else
            SaveLoad.SaveClass(ChoosePath, _time);

        // On a Saturday, a stored explosion deadline that does not itself fall on a Saturday is
        // pushed to two days from now.
        if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday && _time.ExplosionDate.DayOfWeek != DayOfWeek.Saturday)
        {
            _time.ExplosionDate = DateTime.Now.AddDays(2);
            SaveLoad.SaveClass(ChoosePath, _time);
        }

        var playerStages = AssetSingleton<PlayerStages>.Instance;
        if (playerStages.IsMissionComplete && playerStages.LastStar == 0 && playerStages.ZoneInfos[1].LevelInfos[0].IsUnlocked)
        {
            _time.TicketDate = DateTime.Now.AddDays(1);
            SaveLoad.SaveClass(ChoosePath, _time);
        }
    }

    void OnDisable()
    {
        SaveLoad.SaveClass(ChoosePath, _time);
    }

    // Use this for initialization
    void Start()
    {
        // A flag is true once its deadline has passed; _isExpired needs both deadlines to have
        // passed.
        _isExplosion = _time.ExplosionDate < DateTime.Now;
        _isTicket = _time.TicketDate < DateTime.Now;
        _isExpired = _isExplosion && _isTicket;

        FreshPanel();
        _comebackHall++;
        // Example: the fourth Start this session makes the counter 4 and opens the starter pack,
        // unless it is already bought.
        if (_comebackHall >= 4)
            ShowStarterPack();

        if (_isStarterPack && _isExpired)
            _icon.SetActive(false);
    }

    public void BoughtStarterPack()
    {
        _isStarterPack = true;
        PlayerPrefs.SetInt(BOUGHT_STARTER, 1);

        // Every active child is hidden so that FreshPanel can turn on just the panel that fits the
        // new state.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
                transform.GetChild(i).gameObject.SetActive(false);
        }

        FreshPanel();
    }

    public void FreshPanel()
    {
        // Reads the PlayerPrefs flag, so a purchase from an earlier session still counts.
        _isStarterPack = PlayerPrefs.GetInt(BOUGHT_STARTER) > 0;
        if (_isStarterPack)
        {
            if (_isExpired)
            {
                _icon.SetActive(false);
                SetActive(false);
            }
            else
            {
                _starter.gameObject.SetActive(false);

                // With both offers live the combined panel shows; if only one deadline has passed,
                // the panel for the other offer shows.
                if (!_isExplosion && !_isTicket)
                    _panelNoStarter.gameObject.SetActive(true);
                else if (_isExplosion)
                    _panelTicket.SetActive(true);
                else
                    _panelExplosion.SetActive(true);
            }
        }
        else
        {
            if (!_isExplosion && !_isTicket)
                _starter.gameObject.SetActive(true);
            else
            {
                _starter.gameObject.SetActive(false);

                // When the starter pack is not bought, the starter is paired with whichever offer
                // is still live, or shown alone once both have passed.
                if (_isExpired)
                    _starterOnly.SetActive(true);
                else if (_isExplosion)
                    _starterTicket.SetActive(true);
                else
                    _starterExplosion.SetActive(true);
            }
        }
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            // Nothing is left to show once the starter is bought and both offers have passed.
            if (_isStarterPack && _isExpired)
                return;

            _countDown = StartCoroutine(TimeCountDown());
        }
        else
        {
            if (_countDown != null)
                StopCoroutine(_countDown);
        }

        _panelActive.SetActive(active);
    }

    private IEnumerator TimeCountDown()
    {
        while (!_isExpired)
        {
            TimeSpan explosionSpan = _time.ExplosionDate - DateTime.Now;
            TimeSpan ticketSpan = _time.TicketDate - DateTime.Now;

            // Hours come from TotalHours so they can go past 24; example: 26 h 5 m 3 s remaining
            // reads "Time Remaining 26:5:3".
            string explosion = "Time Remaining " + (int)explosionSpan.TotalHours + ":" + explosionSpan.Minutes + ":" + explosionSpan.Seconds;
            string ticket = "Time Remaining " + (int)ticketSpan.TotalHours + ":" + ticketSpan.Minutes + ":" + ticketSpan.Seconds;

            for (int i = 0; i < _explosionRemaining.Length; i++)
                _explosionRemaining[i].text = explosion;

            for (int i = 0; i < _ticketRemaining.Length; i++)
                _ticketRemaining[i].text = ticket;

            yield return null;
        }

        // Once the loop ends, every label shows the zeroed text.
        for (int i = 0; i < _explosionRemaining.Length; i++)
            _explosionRemaining[i].text = EXPIRED;
        for (int i = 0; i < _ticketRemaining.Length; i++)
            _ticketRemaining[i].text = EXPIRED;
    }

    public void ShowStarterPack()
    {
        if (_isStarterPack)
            return;

        SetActive(true);
    }

    public void ShowExplosionPack()
    {
        SetActive(true);
    }

    public void ShowTicketPack()
    {
        SetActive(true);
    }

    /// <summary>
    /// Each Buy method does nothing once its offer's deadline has passed or, for the starter, once
    /// it is bought.
    /// </summary>
    public void BuyStarterPack()
    {
        if (_isStarterPack)
            return;

        ShopControlUI.Instance.IAP.BuyStarterPack();
    }

    public void BuyExplosionPack()
    {
        if (_isExplosion)
            return;

        ShopControlUI.Instance.IAP.BuyExplosionPack();
    }

    public void BuyTicketPack()
    {
        if (_isTicket)
            return;

        ShopControlUI.Instance.IAP.BuyTicketPack();
    }
}
