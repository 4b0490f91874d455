/*
 * Sells a fixed quantity of one item for either gold or diamonds. Start wires both buttons and
 * fills the labels from inspector values. Each buy handler takes its price from the player's
 * resources, and only when that removal succeeds does it grant the items and post an item-quantity
 * update event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemUI : MonoBehaviour
{

    [SerializeField]
    private Button _goldButton;
    [SerializeField]
    private Button _diamondButton;
    [SerializeField]
    private Text _amountText;
    [SerializeField]
    private Text _goldText;
    [SerializeField]
    private Text _diamondText;
    [SerializeField]
    private EItem _itemType;
    [SerializeField]
    private int _amount = 1;
    [SerializeField]
    private int _goldPrice = 500;
    [SerializeField]
    private int _diamondPrice = 100;

    private PlayerResources _resources;
    private PlayerItems _items;

    // Use this for initialization
    void Start()
    {
        _goldButton.onClick.AddListener(OnBuyItemByGold);
        _diamondButton.onClick.AddListener(OnBuyItemByDiamond);

        _amountText.text = "x" + _amount;
        _goldText.text = _goldPrice.ToString();
        _diamondText.text = _diamondPrice.ToString();

        _resources = AssetSingleton<PlayerResources>.Instance;
        _items = AssetSingleton<PlayerItems>.Instance;
    }

    private void OnBuyItemByGold()
    {
        // Remove's bool result gates the grant, so a player short of gold gets no items and no
        // event.
        if (_resources.Remove(EResource.Gold, _goldPrice))
        {
            _items.AddItem(_itemType, _amount);
            // Posted after AddItem, so listeners read the new count.
            this.postEvent(EventID.UPDATE_ITEM_QUATITY);
        }
    }

    private void OnBuyItemByDiamond()
    {
        if (_resources.Remove(EResource.Diamond, _diamondPrice))
        {
            _items.AddItem(_itemType, _amount);
            this.postEvent(EventID.UPDATE_ITEM_QUATITY);
        }
    }
}
