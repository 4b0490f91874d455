/*
 * Fills the two weapon cells on the level screen from the player's equipped slots. Tapping either
 * cell opens the weapon panel, but only after the hero tutorial is done and level index 2 is
 * unlocked; otherwise a popup message is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelWeaponUI : MonoBehaviour
{
    [SerializeField]
    private CellUI _weaponOne;
    [SerializeField]
    private CellUI _weaponTwo;
    [SerializeField]
    private InventoryUI _inventory;

    private List<int> _slots;

    public void Init()
    {
        _slots = PlayerWeapons.Instance.Slots;
        // Slot 0 is read without a check, while slot 1 may be -1.
        WeaponData weaponOne = _inventory.GetWeapon(_slots[0]);
        _weaponOne.SetBorder(_inventory.GetBorder(weaponOne.Rarelity));
        _weaponOne.SetButton(() => ActiveWeapon());
        _weaponOne.SetIcon(weaponOne.Icon);
        _weaponOne.SetLevel(weaponOne.Level);
        if (_slots[1] != -1)
        {
            WeaponData weaponTwo = _inventory.GetWeapon(_slots[1]);
            _weaponTwo.SetBorder(_inventory.GetBorder(weaponTwo.Rarelity));
            _weaponTwo.SetButton(() => ActiveWeapon());
            _weaponTwo.SetIcon(weaponTwo.Icon);
            _weaponTwo.SetLevel(weaponTwo.Level);
        }
        else
        {
            _weaponTwo.SetBorder(_inventory.GetBorder(ERare.COMMON));
            _weaponTwo.SetButton(() => ActiveWeapon());
            _weaponTwo.SetIcon(_inventory.NullCell);
            _weaponTwo.SetLevel(0);
        }
    }

    private void ActiveWeapon()
    {
        if (PlayerPrefs.GetInt("Tutorial_Hero") > 0 && PlayerStages.Instance.IsLevelUnlock(2))
        {
            PanelControlUI.Instance.SetActive(EPanel.Weapon, true);
            return;
        }
        PopupMessages.Instance.Show("Complete previous tutorial and map 1-2 to unlock this feature", null, null);
    }
}
