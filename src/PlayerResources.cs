/*
 * Holds the player's currencies, tickets and gacha counters in one ResourceInfo, saved in full
 * after each change. Each currency has an event so listeners can refresh when its value moves. Add
 * and Remove dispatch on EResource, and Remove refuses any change that would go below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class ResourceInfo
{
    public int Gold;
    public int Diamond;
    public int Exp;
    public int TicketGold;
    public int TicketDiamond;

    public int GachaGoldCount;
    public int GachaDiamondCount;
    public bool GachaDiamondReward;
}

public class PlayerResources : AssetSingleton<PlayerResources>
{
    /// <summary>
    /// Listeners are raised after the value changes; in Add and Remove this happens before the file
    /// is saved.
    /// </summary>
    public Action OnGoldValueChanged;
    public Action OnDiamondValueChanged;
    public Action OnExpValueChanged;
    public Action OnGoldTicketChanged;
    public Action OnDiamondTicketChanged;
    [SerializeField] private ResourceInfo _info = new ResourceInfo();

    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
            _info = SaveLoad.LoadClass<ResourceInfo>(SavePath);
        else
            SaveLoad.SaveClass(SavePath, _info);
    }

    public ResourceInfo Info => _info;
    /// <summary>
    /// Gacha counters have no change event; the getter reads straight from the record.
    /// </summary>
    public int GachaGoldCount
    {
        get { return _info.GachaGoldCount; }
        set
        {
            _info.GachaGoldCount = value;
            // Each setter writes the whole record, not just this counter.
            SaveLoad.SaveClass(SavePath, _info);
        }
    }
    public int GachaDiamondCount
    {
        get { return _info.GachaDiamondCount; }
        set
        {
            _info.GachaDiamondCount = value;
            SaveLoad.SaveClass(SavePath, _info);
        }
    }
    public bool GachaDiamondReward
    {
        get { return _info.GachaDiamondReward; }
        set
        {
            _info.GachaDiamondReward = value;
            SaveLoad.SaveClass(SavePath, _info);
        }
    }

    public void Add(EResource type, int value = 1)
    {
        // A type not listed here changes nothing and raises no event, but the record is still
        // saved.
        switch (type)
        {
            case EResource.Gold:
                _info.Gold += value;
                OnGoldValueChanged?.Invoke();
                break;
            case EResource.Diamond:
                _info.Diamond += value;
                OnDiamondValueChanged?.Invoke();
                break;
            case EResource.Exp:
                _info.Exp += value;
                OnExpValueChanged?.Invoke();
                break;
            case EResource.GoldTicket:
                _info.TicketGold += value;
                OnGoldTicketChanged?.Invoke();
                break;
            case EResource.DiamondTicket:
                _info.TicketDiamond += value;
                OnDiamondTicketChanged?.Invoke();
                break;
        }
        SaveLoad.SaveClass(SavePath, _info);
    }

    public bool Remove(EResource type, int value = 1)
    {
        switch (type)
        {
            case EResource.Gold:
                // A balance may reach exactly zero: with 100 gold, removing 100 succeeds and
                // removing 150 fails.
                if (_info.Gold - value < 0)
                {
                    // Only gold and diamond shortfalls show a popup; the other types fail silently
                    // with false.
                    AutoSingleton<PopupMessages>.Instance.NotEnoughMoney();
                    // Returning here skips both the event and the save, so nothing changes on
                    // failure.
                    return false;
                }
                _info.Gold -= value;
                OnGoldValueChanged?.Invoke();
                break;
            case EResource.Diamond:
                if (_info.Diamond - value < 0)
                {
                    AutoSingleton<PopupMessages>.Instance.NotEnoughDiamond();
                    return false;
                }
                _info.Diamond -= value;
                OnDiamondValueChanged?.Invoke();
                break;
            case EResource.Exp:
                if (_info.Exp - value < 0)
                    return false;
                _info.Exp -= value;
                OnExpValueChanged?.Invoke();
                break;
            case EResource.GoldTicket:
                if (_info.TicketGold - value < 0)
                    return false;
                _info.TicketGold -= value;
                OnGoldTicketChanged?.Invoke();
                break;
            case EResource.DiamondTicket:
                if (_info.TicketDiamond - value < 0)
                    return false;
                _info.TicketDiamond -= value;
                OnDiamondTicketChanged?.Invoke();
                break;
        }
        SaveLoad.SaveClass(SavePath, _info);
        return true;
    }

    public void AddGold(int value)
    {
        _info.Gold += value;
        // Saves before raising OnGoldValueChanged, the reverse of the order in Add.
        UpdateGold();
    }

    private void UpdateGold()
    {
        SaveLoad.SaveClass(SavePath, _info);
        OnGoldValueChanged?.Invoke();
    }

    public void AddExp(int value)
    {
        // Unlike Add with EResource.Exp, this raises no OnExpValueChanged.
        _info.Exp += value;
        SaveLoad.SaveClass(SavePath, _info);
    }
}
