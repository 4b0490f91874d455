/*
 * Shows one shared message panel with a Yes button and an optional No button. Each Show call
 * stores its callbacks, and clicking a button runs the matching one and then always closes the
 * panel. The not-enough helpers supply fixed texts; money and diamond open a shop canvas on Yes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupMessages : AutoSingleton<PopupMessages>
{
    [SerializeField] private Text _messages;
    [SerializeField] private Button _btnYes, _btnNo;

    private PanelActive _panel;
    private Action _yes, _no;

    private const string EXP_MESSAGES = "Not enough exp.";
    private const string MONEY_MESSAGES = "Not enough money. Buy more?";
    private const string DIAMOND_MESSAGES = "Not enough diamond. Buy more?";
    private const string TICKET_MESSAGES = "Not enough ticket. Buy more.";

    protected override void Awake()
    {
        base.Awake();

        _panel = GetComponent<PanelActive>();

        _btnYes.onClick.AddListener(Yes);
        _btnNo.onClick.AddListener(No);
    }

    private void SetActive(bool active)
    {
        _panel.SetActive(active);
    }

    public void NotEnoughExp()
    {
        Show(EXP_MESSAGES, null);
    }

    public void NotEnoughMoney()
    {
        // This No callback only closes the panel, which No does anyway, but passing it is what
        // makes the No button visible.
        Show(MONEY_MESSAGES, () =>
        {
            ShopControlUI.Instance.ShowMoneyCanvas();
        }, () =>
        {
            SetActive(false);
        });
    }

    public void NotEnoughDiamond()
    {
        Show(DIAMOND_MESSAGES, () =>
        {
            ShopControlUI.Instance.ShowDiamondCanvas();
        }, () =>
        {
            SetActive(false);
        });
    }

    public void NotEnoughTicket()
    {
        Show(TICKET_MESSAGES, null);
    }

    public void Show(string messages, Action yes, Action no = null)
    {
        _messages.text = messages;
        _yes = yes;
        _no = no;
        // Yes is always shown, and with a null callback it just closes the panel.
        _btnNo.gameObject.SetActive(_no != null);

        SetActive(true);
    }

    private void Yes()
    {
        if (_yes != null)
        {
            _yes();
        }
        SetActive(false);
    }

    private void No()
    {
        if (_no != null)
        {
            _no();
        }
        SetActive(false);
    }
}
