/*
 * Loads gun stats from CSV text into RowGun objects, one for each line after the header, and
 * serves them by index. IsLoaded turns true only after every row has parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Pathfinding.Drawing;
using Spine.Unity;

public class GunEnetity {

    List<RowGun> rowList = new List<RowGun>();

    private bool isLoaded;

    public bool IsLoaded()
    {
        return isLoaded;
    }
    public List<RowGun> GetRowList()
    {
        return rowList;
    }

    public void Load(TextAsset csv)
    {
        // Clearing first keeps a second Load from appending. If a parse throws part-way, the rows
        // parsed so far stay and isLoaded keeps its previous value.
        rowList.Clear();
        string[][] data = CsvParser2.Parse(csv.text);

        // Row 0 is the header, and each later row needs at least 16 columns, read by fixed
        // position.
        for (int i = 1; i < data.Length; i++)
        {
            RowGun row = new RowGun();
            row.idGun = int.Parse(data[i][0]);
            row.name = data[i][1];
            row.rare = int.Parse(data[i][2]);
            // Any value other than 0, such as 2, counts as ranged.
            row.isRanged = int.Parse(data[i][3]) == 0 ? false : true;
            row.baseDmg = int.Parse(data[i][4]);
            row.dmgPerlevel = int.Parse(data[i][5]);
            // Decimals use a dot whatever the device culture.
            row.baseReload = float.Parse(data[i][6], CultureInfo.InvariantCulture);
            row.reloadPerLevel = float.Parse(data[i][7], CultureInfo.InvariantCulture);
            row.baseAmmo = int.Parse(data[i][8]);
            row.ammoPerLevel = int.Parse(data[i][9]);
            row.atkRate = float.Parse(data[i][10], CultureInfo.InvariantCulture);
            row.effectType = int.Parse(data[i][11]);
            row.effectRate = int.Parse(data[i][12]);
            row.effectStat = int.Parse(data[i][13]);
            row.description = data[i][14];
            // The cast accepts any integer, even one with no named EGunType member.
            row.gunType = (EGunType)int.Parse(data[i][15]);
            rowList.Add(row);
        }
        isLoaded = true;
    }

    public int NumRows()
    {
        return rowList.Count;
    }

    public RowGun GetAt(int i)
    {
        // An index past the end gives null, but a negative index still throws from the list
        // indexer.
        if (rowList.Count <= i)
        {
            return null;
        }
        return rowList[i];
    }
}

public class RowGun
{
    public int idGun;
    public string name;
    public int rare;
    public bool isRanged;
    public string description;
    public int baseDmg;
    public int dmgPerlevel;
    public float baseReload;
    public float reloadPerLevel;
    public int baseAmmo;
    public int ammoPerLevel;
    public float atkRate;
    public int effectType;
    public int effectRate;
    public int effectStat;
    public EGunType gunType;
}
