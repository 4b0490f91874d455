/*
 * Keeps a Text on the same object showing the player's gold, diamond or exp total. While enabled
 * it listens to the matching PlayerResources change event and refreshes at once, so the value is
 * current as soon as it appears. Types without a case here are never subscribed and leave the text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ResourceUI : MonoBehaviour
{
    [SerializeField]
    private EResource _type;

    private Text _resourceText;
    private PlayerResources _resources;

    private void Awake()
    {
        _resourceText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Cached here so OnDisable unsubscribes from the same instance it subscribed to.
        _resources = PlayerResources.Instance;
        switch (_type)
        {
            case EResource.Gold:
                _resources.OnGoldValueChanged += UpdateResource;
                break;
            case EResource.Diamond:
                _resources.OnDiamondValueChanged += UpdateResource;
                break;
            case EResource.Exp:
                _resources.OnExpValueChanged += UpdateResource;
                break;
        }
        // Refreshes immediately, because changes made while the component was disabled raised no
        // events for it.
        UpdateResource();
    }

    private void OnDisable()
    {
        switch (_type)
        {
            case EResource.Gold:
                _resources.OnGoldValueChanged -= UpdateResource;
                break;
            case EResource.Diamond:
                _resources.OnDiamondValueChanged -= UpdateResource;
                break;
            case EResource.Exp:
                _resources.OnExpValueChanged -= UpdateResource;
                break;
        }
    }

    public void UpdateResource()
    {
        switch (_type)
        {
            case EResource.Gold:
                _resourceText.text = _resources.Info.Gold.ToString();
                break;
            case EResource.Diamond:
                _resourceText.text = _resources.Info.Diamond.ToString();
                break;
            case EResource.Exp:
                _resourceText.text = _resources.Info.Exp.ToString();
                break;
        }
    }

    /// <summary>
    /// Opens the shop's currency page.
    /// </summary>
    public void OpenShop()
    {
        ShopControlUI.Instance.ShowMoneyCanvas();
    }
}
