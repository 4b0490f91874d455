/*
 * Fills a panel with a weapon's icon, rarity border, upgrade view and passive effects each time
 * the inventory raises its show-weapon-info event, then shows it. Any press on the panel hides it
 * again. The event is subscribed only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponInfoUI : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private InventoryUI _inventory;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Image _border;
    [SerializeField]
    private UpgradeUI _upgrade;
    [SerializeField]
    private WeaponEffectUI _effect;
    private PanelActive _canvas;

    private void Awake()
    {
        // Awake runs before OnEnable, so the panel is set before Show can fire.
        this._canvas = base.GetComponent<PanelActive>();
    }

    private void OnEnable()
    {
        this._inventory.OnShowWeaponInfo += this.Show;
    }

    private void OnDisable()
    {
        this._inventory.OnShowWeaponInfo -= this.Show;
    }

    public void SetActive(bool active)
    {
        this._canvas.SetActive(active);
    }

    public void Show(WeaponInfo info, WeaponData data)
    {
        this._icon.sprite = data.Icon;
        // The inventory supplies the border sprite for the weapon's rarity.
        this._border.sprite = this._inventory.GetBorder(data.Rarelity);
        this._upgrade.Init(data, false);
        this._effect.Init(info.Passives);
        this.SetActive(true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Hides the panel; it stays subscribed, so the next event reopens it.
        this.SetActive(false);
    }
}
