/*
 * Loads enemy stat rows from a CSV text asset into RowEnemy objects and gives indexed access to
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class EnemyEntity
{   
    private bool isLoaded = false;
      
    private List<RowEnemy> rowList = new List<RowEnemy>();

    public bool IsLoaded()
    {
        return isLoaded;
    }


    public List<RowEnemy> GetRowList()
    {
        return rowList;
    }

    

    /// <summary>
    /// Clears any earlier rows first, so calling Load again replaces the data rather than adding to
    /// it.
    /// </summary>
    public void Load(TextAsset csv)
    {
        rowList.Clear();

        string[][] grid = CsvParser2.Parse(csv.text);
        // Row 0 is the header and is skipped; each row after it needs 18 columns in this fixed
        // order.
        for (int i = 1; i < grid.Length; i++)
        {
            RowEnemy entity = new RowEnemy();
            entity.idMonster = int.Parse(grid[i][0]);
            entity.name = grid[i][1];
            // Decimal values are parsed with the invariant culture, so they use a dot separator on
            // every device.
            entity.atkRange = float.Parse(grid[i][2], CultureInfo.InvariantCulture);
            entity.baseHp = float.Parse(grid[i][3], CultureInfo.InvariantCulture);
            entity.hpGainPerLevel = float.Parse(grid[i][4], CultureInfo.InvariantCulture);
            entity.baseDmg = int.Parse(grid[i][5]);
            entity.dmgPerlevel = int.Parse(grid[i][6]);
            entity.speed = float.Parse(grid[i][7], CultureInfo.InvariantCulture);
            entity.atkRate = float.Parse(grid[i][8], CultureInfo.InvariantCulture);
            entity.itemDrop = int.Parse(grid[i][9]);
            entity.itemDropRate = int.Parse(grid[i][10]);
            entity.expgain = int.Parse(grid[i][11]);
            entity.expPerLevel = int.Parse(grid[i][12]);
            entity.gold = int.Parse(grid[i][13]);
            entity.goldPerLevel = int.Parse(grid[i][14]);
            entity.effectType = (EEffectType)int.Parse(grid[i][15]);
            entity.effectRate = int.Parse(grid[i][16]);
            entity.effectValue = int.Parse(grid[i][17]);        
            // A cell that fails to parse throws before isLoaded is set, so isLoaded stays false
            // and the list holds only the rows read so far.
            rowList.Add(entity);
        }
        
        isLoaded = true;
    }

    public int NumRows()
    {
        return rowList.Count;
    }

    public RowEnemy GetAt(int i)
    {
        // An index at or past the row count gives null instead of throwing.
        if (rowList.Count <= i)
            return null;
        return rowList[i];
    }

 
}

/// <summary>
/// Holds the values of one CSV row as plain fields.
/// </summary>
public class RowEnemy
{
	public int idMonster;
    public string name;
    public float atkRange;
    public float baseHp;
    public float hpGainPerLevel;
    public int baseDmg;
    public int dmgPerlevel;    
    public float speed;
    public float atkRate;    
    public int itemDrop;
    public int itemDropRate;
    public int expgain;
    public int expPerLevel;
    public int gold;
    public int goldPerLevel;
    public EEffectType effectType;
    public int effectRate;
    public int effectValue;


}
