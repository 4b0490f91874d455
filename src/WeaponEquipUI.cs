/*
 * Shows the two equipped-weapon cells, slot 0 and slot 1, and forwards cell clicks as slot
 * indices. The selected cell is scaled up and moved last among its siblings. Change and SetCell
 * fill a cell's border, icon and level from weapon data. When the data is null they fall back to a
 * common border, the inventory's empty icon and level 0.
 */
using System;
using UnityEngine;

public class WeaponEquipUI : MonoBehaviour
{
    [SerializeField]
    private InventoryUI _inventory;

    [SerializeField]
    private CellUI _cellOne;
    [SerializeField]
    private CellUI _cellTwo;

    private readonly Vector2 _sizeOn = new Vector2(224f, 224f);
    private readonly Vector2 _sizeOff = new Vector2(192f, 192f);

    public void RegisterSelectSlot(Action<int> onSelectSlot)
    {
        _cellOne.SetButton(() => { onSelectSlot.Invoke(0); });
        _cellTwo.SetButton(() => { onSelectSlot.Invoke(1); });
    }

    public void SelectSlot(int slot)
    {
        if (slot == 0)
        {
            // Scaling by 1.3 enlarges the selected cell, and SetAsLastSibling draws it over the
            // other cell.
            _cellOne.transform.localScale = Vector3.one * 1.3f;
            _cellTwo.transform.localScale = Vector3.one;
            _cellOne.transform.SetAsLastSibling();
        }
        else
        {
            _cellTwo.transform.SetAsLastSibling();
            _cellTwo.transform.localScale = Vector3.one * 1.3f;
            _cellOne.transform.localScale = Vector3.one;
        }
    }

    public void UpgradeWeapon(int slot, int level)
    {
        // Any slot above 0 maps to the second cell.
        if (slot > 0)
        {
            _cellTwo.SetLevel(level);
        }
        else
        {
            _cellOne.SetLevel(level);
        }
    }

    public void Change(int slot, WeaponData data)
    {
        var cell = slot == 0 ? _cellOne : _cellTwo;

        SetCell(cell, data);
    }

    private void SetCell(CellUI cell, WeaponData data)
    {
        if (data != null)
        {
            cell.SetBorder(_inventory.GetBorder(data.Rarelity));
            cell.SetIcon(data.Icon);
            cell.SetLevel(data.Level);
        }
        else
        {
            cell.SetBorder(_inventory.GetBorder(ERare.COMMON));
            cell.SetIcon(_inventory.NullCell);
            cell.SetLevel(0);
        }
    }
}
