/*
 * Drives a shop panel through two animators: one shows or hides the whole panel with Show and Hide
 * triggers, and the other switches among three tabs through the TabID integer. Each Show*Canvas
 * call returns early if its tab is already current. Otherwise it opens the panel only when it is
 * not yet active, plays the button sound, then sets TabID and fires Show on the tab animator.
 * HideCanvas resets the tab to -1 and hides the panel. A static instance gives global access.
 */
using UnityEngine;

public class ShopControlUI : MonoBehaviour
{
    /// <summary>
    /// Hashing the parameter names once avoids string lookups on each animator call.
    /// </summary>
    private static readonly int ShowHash = Animator.StringToHash("Show");
    private static readonly int HideHash = Animator.StringToHash("Hide");
    private static readonly int TabIDHash = Animator.StringToHash("TabID");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Animator _tabs;

    [SerializeField]
    private AudioClip _button;

    private bool _isActive;

    private int _currentTab = -1;

    private static ShopControlUI _instance;
    private IAPManager _iap;

    /// <summary>
    /// Get instance
    /// </summary>
    public static ShopControlUI Instance => _instance;
    /// <summary>
    /// Get instance of IAPManager (for OnClickFunction)
    /// </summary>
    public IAPManager IAP
    {
        get
        {
            // The IAPManager is fetched from the same GameObject on first access and then cached.
            if (_iap == null)
            {
                _iap = GetComponent<IAPManager>();
            }
            return _iap;
        }

    }

    private void Awake()
    {
        // Set Up Singleton
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        // Clears the static reference only when this object owns it, so destroying a duplicate
        // leaves the live instance set.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void SetActive(bool active)
    {
        _animator.SetTrigger(active ? ShowHash : HideHash);
    }

    public void ShowCanvas()
    {
        ShowItemCanvas();
    }
    public void ShowItemCanvas()
    {
        if (_currentTab == 0)
        {
            return;
        }
        _currentTab = 0;
        if (!_isActive)
        {
            SetActive(true);
        }

        _isActive = true;

        SoundManager.Instance.Play(_button);
        _tabs.SetInteger(TabIDHash, 0);
        _tabs.SetTrigger(ShowHash);
    }

    public void ShowMoneyCanvas()
    {
        if (_currentTab == 1)
        {
            return;
        }
        _currentTab = 1;
        if (!_isActive)
        {
            SetActive(true);
        }

        _isActive = true;

        SoundManager.Instance.Play(_button);
        _tabs.SetInteger(TabIDHash, 1);
        _tabs.SetTrigger(ShowHash);
    }

    public void ShowDiamondCanvas()
    {
        if (_currentTab == 2)
        {
            return;
        }
        _currentTab = 2;
        if (!_isActive)
        {
            SetActive(true);
        }

        _isActive = true;

        SoundManager.Instance.Play(_button);
        _tabs.SetInteger(TabIDHash, 2);
        _tabs.SetTrigger(ShowHash);
    }

    public void HideCanvas()
    {
        _currentTab = -1;
        _tabs.SetInteger(TabIDHash, -1);
        _tabs.SetTrigger(ShowHash);
        _isActive = false;
        SetActive(false);
    }
}
