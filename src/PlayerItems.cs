/*
 * Keeps a count for each item type and saves the whole dictionary to its file after every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerItems : AssetSingleton<PlayerItems>
{
    [SerializeField] private Dictionary<EItem, int> _infos;

    public PlayerItems()
    {
        _infos = new Dictionary<EItem, int>(3)
        {
            { EItem.Potion, 0 },
            { EItem.Shield, 0 },
            { EItem.Freeze, 0 },
        };
    }

    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
            _infos = SaveLoad.LoadDict<EItem, int>(SavePath);
        else
            SaveLoad.SaveDict(SavePath, _infos);
    }

    public Dictionary<EItem, int> Infos => _infos;

    public void AddItem(EItem itemType, int amount = 1)
    {
        // The key must already be present or the indexer throws; the constructor seeds Potion,
        // Shield and Freeze at 0.
        _infos[itemType] += amount;
        SaveLoad.SaveDict(SavePath, _infos);
    }

    public void RemoveItem(EItem itemType, int amount = 1)
    {
        _infos[itemType] -= amount;
        SaveLoad.SaveDict(SavePath, _infos);
    }
}
