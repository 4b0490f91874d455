/*
 * Fills four StatBarUI rows and an upgrade button for either a hero or a weapon. Each Init records
 * the level and folds a fixed cap into showUpgrade: 10 for heroes, 5 for weapons. It then sets the
 * text values, the projected-value handles and the animated sliders, in that order. With an
 * upgrade shown, texts read as current value plus per-level gain and handles mark the next-level
 * value. IsTutorial makes the displayed price 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUI : MonoBehaviour
{
    /// <summary>
    /// Joins a current value to its per-level change in the stat texts, e.g. 120+15.
    /// </summary>
    private const string CROSS = "+";
    private const string MINUS = "-";

    [SerializeField]
    private UpgradeSliderData _sliderData;
    [SerializeField]
    private StatBarUI _healthBar, _armorBar, _critBar, _speedBar;
    [SerializeField]
    private Button _upgrade;
    [SerializeField]
    private Text _price;
    [SerializeField]
    private Text _level;

    private int _currentLevel;
    private int _maxLevel;

    public Button ButtonUpgrade => _upgrade;

    public bool IsTutorial = false;

    public void Init(HeroData heroData, bool showUpgrade)
    {
        _currentLevel = heroData.Level;
        _maxLevel = 10;
        // A hero already at level 10 never shows the upgrade button, whatever the caller asked.
        showUpgrade &= _currentLevel < _maxLevel;

        // The button and level text are optional references and are skipped when unassigned.
        if (_upgrade != null)
        {
            _upgrade.gameObject.SetActive(showUpgrade);
        }

        if (_level != null)
        {
            _level.text = "Level " + _currentLevel;
        }

        SetValue(heroData, showUpgrade);
        SetHandle(heroData, showUpgrade);
        SetSlider(heroData);
    }

    public void Init(WeaponData weaponData, bool showUpgrade)
    {
        _currentLevel = weaponData.Level;
        _maxLevel = 5;
        showUpgrade &= _currentLevel < _maxLevel;

        if (_upgrade != null)
        {
            _upgrade.gameObject.SetActive(showUpgrade);
        }

        SetValue(weaponData, showUpgrade);
        SetHandle(weaponData, showUpgrade);
        SetSlider(weaponData);
    }

    private void SetValue(HeroData heroData, bool showUpgrade)
    {
        if (showUpgrade)
        {
            var upgrade = heroData.UpgradeInfo;

            if(_price != null)
            {
                // The price is looked up with the current level as the index; in tutorial mode the
                // text shows 0 instead.
                _price.text = !IsTutorial ? heroData.PricesPerLV[heroData.Level].ToString() : "0";
            }

            _healthBar.SetValue(heroData.TotalHP + CROSS + upgrade.HPPerLV);
            _armorBar.SetValue(heroData.TotalArmor + CROSS + upgrade.ArmorPerLV);
            _critBar.SetValue(heroData.TotalCrit.ToString("F1") + CROSS + upgrade.CritPerLV);
        }
        else
        {
            _healthBar.SetValue(heroData.TotalHP.ToString());
            _armorBar.SetValue(heroData.TotalArmor.ToString());
            _critBar.SetValue(heroData.TotalCrit.ToString("F1"));
        }
        _speedBar.SetValue(heroData.Speed.ToString("F1"));
    }

    private void SetValue(WeaponData weaponData, bool showUpgrade)
    {
        if (showUpgrade)
        {
            var upgrade = weaponData.UpgradeInfos;

            if (_price != null)
            {
                _price.text = !IsTutorial ? weaponData.GetPrices.ToString() : "0";
            }

            _healthBar.SetValue(weaponData.OriginDamage + CROSS + upgrade.DamagePerLV);
            // Reload speed improves downward, so its gain is shown with a minus sign.
            _armorBar.SetValue(weaponData.OriginReloadSpeed.ToString("F1") + MINUS + upgrade.ReloadSpeedPerLV);
            _critBar.SetValue(weaponData.OriginAmmo + CROSS + upgrade.AmmoPerLV);
        }
        else
        {
            _healthBar.SetValue(weaponData.OriginDamage.ToString());
            _armorBar.SetValue(weaponData.OriginReloadSpeed.ToString("F1"));
            _critBar.SetValue(weaponData.OriginAmmo.ToString());
        }
        // The fourth row shows the reciprocal of AttackSpeed, e.g. 0.5 is shown as 2.0.
        _speedBar.SetValue((1f / weaponData.AttackSpeed).ToString("F1"));
    }

    /// <summary>
    /// Each stat row is scaled by its own maximum from the slider data.
    /// </summary>
    private void SetSlider(HeroData heroData)
    {
        _healthBar.SetSlider(heroData.TotalHP, _sliderData.MaxRowOne);
        _armorBar.SetSlider(heroData.TotalArmor, _sliderData.MaxRowTwo);
        _critBar.SetSlider(heroData.TotalCrit, _sliderData.MaxRowThree);
        _speedBar.SetSlider(heroData.Speed, _sliderData.MaxRowFour);
    }

    private void SetSlider(WeaponData weaponData)
    {
        _healthBar.SetSlider(weaponData.TotalDamage, _sliderData.MaxRowOne);
        // Reload speed uses the inverted bar with the row-two maximum as min and 5 as max, so a
        // lower reload speed fills more.
        _armorBar.SetSliderRevert(weaponData.TotalReloadSpeed, _sliderData.MaxRowTwo, 5f);
        _critBar.SetSlider(weaponData.TotalAmmo, _sliderData.MaxRowThree);
        // Both value and maximum are inverted here, so the fill works out to
        // MaxRowFour/AttackSpeed.
        _speedBar.SetSlider(1.0f / weaponData.AttackSpeed, 1.0f / _sliderData.MaxRowFour);
    }

    private void SetHandle(HeroData heroData, bool showUpgrade)
    {
        if (showUpgrade)
        {
            // Handles mark where each bar would sit after one more level.
            _healthBar.SetHandle(heroData.TotalHP + heroData.UpgradeInfo.HPPerLV, _sliderData.MaxRowOne);
            _armorBar.SetHandle(heroData.TotalArmor + heroData.UpgradeInfo.ArmorPerLV, _sliderData.MaxRowTwo);
            _critBar.SetHandle(heroData.TotalCrit + heroData.UpgradeInfo.CritPerLV, _sliderData.MaxRowThree);
        }
        else
        {
            _healthBar.SetHandle(0, 0);
            _armorBar.SetHandle(0, 0);
            _critBar.SetHandle(0, 0);
        }
        _speedBar.SetHandle(0, 0);
    }

    private void SetHandle(WeaponData weaponData, bool showUpgrade)
    {
        if (showUpgrade)
        {
            _healthBar.SetHandle(weaponData.TotalDamage + weaponData.UpgradeInfos.DamagePerLV, _sliderData.MaxRowOne);
            // Subtracts the per-level reload gain because upgrades lower it, and uses the same
            // inverted scale as the slider.
            _armorBar.SetHandleRevert(weaponData.TotalReloadSpeed - weaponData.UpgradeInfos.ReloadSpeedPerLV, _sliderData.MaxRowTwo, 5f);
            _critBar.SetHandle(weaponData.TotalAmmo + weaponData.UpgradeInfos.AmmoPerLV, _sliderData.MaxRowThree);
        }
        else
        {
            _healthBar.SetHandle(0, 0);
            _armorBar.SetHandle(0, 0);
            _critBar.SetHandle(0, 0);
        }
        _speedBar.SetHandle(0, 0);
    }

    public void RegisterButtonUpgrade(System.Action onUpgrade)
    {
        // Adds a listener on each call, so registering twice runs the callback twice per click.
        _upgrade.onClick.AddListener(onUpgrade.Invoke);
    }
}
