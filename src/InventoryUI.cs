using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapon inventory grid shared by the weapon and fusion panels. There is one cell per owned
/// weapon in PlayerWeapons.Infos order, so a cell index is an inventory index; the first cells are
/// the carried weapons. The grid is padded with empty cells up to its size, so the two carry cells
/// exist even when only one weapon is owned.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    [SerializeField]
    private CellUI _cellPrefab;
    [SerializeField]
    private Transform _container;
    [SerializeField]
    private WeaponCellData _cellImages;
    [SerializeField]
    private WeaponData _nullWeaponData;
    [SerializeField]
    private int _gridSize = 12;

    private readonly List<CellUI> _cells = new List<CellUI>();
    private readonly HashSet<int> _ticks = new HashSet<int>();
    private PanelActive _panel;
    private int _selected = -1;

    /// <summary>
    /// A first tap on a cell selects it; a second tap on the selected cell asks for its info.
    /// </summary>
    public Action<int> OnSelectWeapon;
    public Action<WeaponInfo, WeaponData> OnShowWeaponInfo;
    public Action<WeaponInfo, WeaponData> OnAddNewWeapon;

    public List<CellUI> Cells
    {
        get
        {
            if (_cells.Count == 0)
            {
                Refresh();
            }
            return _cells;
        }
    }

    public Sprite NullCell => _cellImages.Null;
    public WeaponData NullWeaponData => _nullWeaponData;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
    }

    /// <summary>
    /// Weapons added while enabled (gacha, fusion, gifts) are announced and the grid is rebuilt
    /// once PlayerWeapons has sorted them in.
    /// </summary>
    private void OnEnable()
    {
        PlayerWeapons.Instance.OnWeaponAdded += OnWeaponAdded;
        PlayerWeapons.Instance.OnSortNewWeapon += OnSortWeapons;
        Refresh();
    }

    private void OnDisable()
    {
        PlayerWeapons.Instance.OnWeaponAdded -= OnWeaponAdded;
        PlayerWeapons.Instance.OnSortNewWeapon -= OnSortWeapons;
    }

    public void SetActive(bool active)
    {
        _panel.SetActive(active);
        if (!active && _selected >= 0)
        {
            _cells[_selected].SetInfo(false);
            _selected = -1;
        }
    }

    public WeaponData GetWeapon(int index)
    {
        return Cells[index].Data;
    }

    public Sprite GetBorder(ERare rare)
    {
        switch (rare)
        {
            case ERare.RARE:
                return _cellImages.Rare;
            case ERare.EPIC:
                return _cellImages.Epic;
            case ERare.LEGENDARY:
                return _cellImages.Legend;
            default:
                return _cellImages.Common;
        }
    }

    public void SetTick(int index, bool active)
    {
        if (active)
        {
            _ticks.Add(index);
        }
        else
        {
            _ticks.Remove(index);
        }
        Cells[index].SetTick(active && index < PlayerWeapons.Instance.Infos.Count);
    }

    public void DeselectCell(int index)
    {
        SetTick(index, false);
        _cells[index].SetInfo(false);
        if (_selected == index)
        {
            _selected = -1;
        }
    }

    /// <summary>
    /// The weapon is carried before PlayerWeapons moves it into the slot, so the sort that follows
    /// keeps both carried weapons at the front. Returns the carried data.
    /// </summary>
    public WeaponData EquipWeapon(int slot, int index)
    {
        WeaponData data = GetWeapon(index);
        PlayerWeapons.Instance.CarryWeapon(slot, data);
        PlayerWeapons.Instance.EquipWeapon(slot, index);
        return data;
    }

    public void UnequipWeapon(int slot)
    {
        PlayerWeapons.Instance.UnequipWeapon(slot);
    }

    /// <summary>
    /// PlayerWeapons has already raised the level; the cell and a carried copy take it over.
    /// </summary>
    public void UpgradeWeapon(int index, int level)
    {
        Cells[index].Data.Level = level;
        _cells[index].SetLevel(level);

        PlayerWeapons player = PlayerWeapons.Instance;
        for (int slot = 0; slot < player.Slots.Count && slot < player.WeaponCarry.Count; slot++)
        {
            if (player.Slots[slot] == index)
            {
                player.WeaponCarry[slot].Level = level;
            }
        }
    }

    /// <summary>
    /// Removes from the highest index down so the lower indexes stay valid; -1 entries are empty
    /// fusion slots.
    /// </summary>
    public void RemoveFusionWeapon(int[] indexes)
    {
        int[] sorted = (int[])indexes.Clone();
        Array.Sort(sorted);
        for (int i = sorted.Length - 1; i >= 0; i--)
        {
            PlayerWeapons.Instance.RemoveWeapon(sorted[i]);
        }
        _ticks.Clear();
        Refresh();
    }

    private void OnWeaponAdded(WeaponInfo info)
    {
        if (OnAddNewWeapon != null)
        {
            OnAddNewWeapon(info, PlayerWeapons.Instance.GetWeaponData(info));
        }
    }

    private void OnSortWeapons(int start, int count)
    {
        Refresh();
    }

    private void Refresh()
    {
        for (int i = 0; i < _cells.Count; i++)
        {
            Destroy(_cells[i].gameObject);
        }
        _cells.Clear();
        _selected = -1;

        List<WeaponInfo> infos = PlayerWeapons.Instance.Infos;
        for (int i = 0; i < infos.Count || i < _gridSize; i++)
        {
            CellUI cell = Instantiate(_cellPrefab, _container);
            if (i < infos.Count)
            {
                WeaponData data = PlayerWeapons.Instance.GetWeaponData(infos[i]);
                cell.Init(i, GetBorder(data.Rarelity), data, OnClickCell);
                cell.SetTick(_ticks.Contains(i));
            }
            else
            {
                cell.Id = i;
                cell.ResetCell(GetBorder(ERare.COMMON), NullCell);
            }
            _cells.Add(cell);
        }
    }

    private void OnClickCell(int index)
    {
        WeaponInfo info = PlayerWeapons.Instance.Infos[index];
        CellUI cell = _cells[index];
        if (info.IsNew)
        {
            PlayerWeapons.Instance.SetNew(index, false);
            cell.Data.isNew = false;
            cell.SetNew();
        }

        if (_selected == index)
        {
            if (OnShowWeaponInfo != null)
            {
                OnShowWeaponInfo(info, cell.Data);
            }
            return;
        }

        if (_selected >= 0)
        {
            _cells[_selected].SetInfo(false);
        }
        _selected = index;
        cell.SetInfo(true);

        if (OnSelectWeapon != null)
        {
            OnSelectWeapon(index);
        }
    }
}
