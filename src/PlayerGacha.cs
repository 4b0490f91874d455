/*
 * Rolls gacha results from GachaponData assets. The constructor builds a table of weapon rates
 * sorted highest first, and RandomWeaponIndex walks it cumulatively. RandomRarelity does the same
 * over one weapon's four rarity rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerGacha
{
    private GachaponData[] _datas;
    private RateID[] _gunRateTable;
    private DescComparer _descComparer = new DescComparer();

    public PlayerGacha(string resourcePath)
    {
        _datas = Resources.LoadAll<GachaponData>(resourcePath);
        _gunRateTable = new RateID[_datas.Length];
        for (int i = 0; i < _datas.Length; i++)
            _gunRateTable[i] = new RateID(i, _datas[i].RateGun);
        System.Array.Sort(_gunRateTable, _descComparer);
    }

    public int RandomWeaponIndex()
    {
        // Cumulative roll from 0 to 100. With sorted rates 50, 30, 20 and a roll of 65, the
        // running sum first exceeds 65 at 80, which picks the second entry. If the rates sum below
        // the roll, index 0 is returned.
        var value = Random.Range(0f, 100);
        float rate = 0f;
        for (int i = 0; i < _gunRateTable.Length; i++)
        {
            rate += _gunRateTable[i].Rate;
            if (value < rate)
                return _gunRateTable[i].ID;
        }
        return 0;
    }

    public string GetWeaponName(int index)
    {
        return _datas[index].Name;
    }

    public ERare RandomRarelity(int weaponIndex)
    {
        if (weaponIndex < 0 || weaponIndex >= _datas.Length)
            return ERare.COMMON;

        var data = _datas[weaponIndex];

        float value = Random.Range(0f, 100);
        float rate = 0f;
        rate += data.RateCommon;
        if (value < rate) return ERare.COMMON;
        rate += data.RateRare;
        if (value < rate) return ERare.RARE;
        rate += data.RateEpic;
        if (value < rate) return ERare.EPIC;
        rate += data.RateLegend;
        if (value < rate) return ERare.LEGENDARY;
        // A roll beyond the four summed rates falls back to COMMON, as does an out-of-range weapon
        // index.
        return ERare.COMMON;
    }
}

public class DescComparer : IComparer<RateID>
{
    public int Compare(RateID x, RateID y)
    {
        return x.Rate > y.Rate ? -1 : 1;
    }
}

public class RateID
{
    public int ID;
    public float Rate;

    public RateID(int id, float rate)
    {
        ID = id;
        Rate = rate;
    }
}
