/*
 * Shows a purchase button for one currency pack and, when it is clicked, starts the matching
 * in-app purchase through the shop's IAP object. Start wires the click and writes the label, and
 * OnBuyResource picks the purchase from the configured amount alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyGoldUI : MonoBehaviour
{

    [SerializeField]
    private Text _amountText;
    [SerializeField]
    private Button _buyButton;
    [SerializeField]
    private EResource _resourceType;
    [SerializeField]
    private int _amount;

    private PlayerResources _resources;

    // Use this for initialization
    void Start()
    {
        _buyButton.onClick.AddListener(OnBuyResource);

        _resources = AssetSingleton<PlayerResources>.Instance;

        // The label joins the amount and the enum name, so an amount of 2000 with type Gold reads
        // "2000 Gold".
        _amountText.text = _amount + " " + _resourceType.ToString();
    }

    private void OnBuyResource()
    {
        // The resource type plays no part here, because only the amount chooses the purchase. An
        // amount that matches none of these cases makes the click do nothing.
        switch (_amount)
        {
            case 2000:
                ShopControlUI.Instance.IAP.BuyBagOfGold();
                break;
            case 4200:
                ShopControlUI.Instance.IAP.BuyBucketOfGold();
                break;
            case 11000:
                ShopControlUI.Instance.IAP.BuyCaseOfGold();
                break;
            case 48000:
                ShopControlUI.Instance.IAP.BuyChestOfGold();
                break;
            case 500:
                ShopControlUI.Instance.IAP.BuyBagOfDiamond();
                break;
            case 1050:
                ShopControlUI.Instance.IAP.BuyBucketOfDiamond();
                break;
            case 5500:
                ShopControlUI.Instance.IAP.BuyCaseOfDiamond();
                break;
            case 24000:
                ShopControlUI.Instance.IAP.BuyChestOfDiamond();
                break;
        }
    }

}
