/*
 * Holds a level's monster spawn table loaded from CSV text. Each row after the header gives a
 * room, wave, monster id, quantity, level and three flags, all kept as strings. Lookups compare
 * these strings exactly, and Load also sums the quantities into totalEnemyInLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Pathfinding.Drawing;

[System.Serializable]
public class LevelWave {

    public List<RowSpawn> allMonsterSpawn = new List<RowSpawn>();
    private bool isLoaded;
    public int roomId;
    public bool IsLoaded()
    {
        return isLoaded;
    }
    public List<RowSpawn> GetRowList()
    {
        return allMonsterSpawn;
    }
    /// <summary>
    /// Reset by Load, so loading again counts the table once.
    /// </summary>
    public int totalEnemyInLevel;
    public void Load(TextAsset csv)
    {
        allMonsterSpawn.Clear();
        totalEnemyInLevel = 0;
        string[][] data = CsvParser2.Parse(csv.text);

        // Row 0 is skipped as a header and each later row needs eight columns. A quantity that is
        // not an integer makes int.Parse throw, leaving the rows read so far and leaving isLoaded
        // unchanged.
        for (int i = 1; i < data.Length; i++)
        {
            RowSpawn row = new RowSpawn();
            row.room = data[i][0];
            row.wave = data[i][1];
            row.idMonster = data[i][2];
            row.quantity = data[i][3];
            // The sum counts spawns across all rooms and waves, so rows with quantities 3 and 5
            // give 8.
            totalEnemyInLevel += int.Parse(row.quantity);
            row.level = data[i][4];
            row.isEllite = data[i][5];
            row.isTalkOnSpawn = data[i][6];
            row.isTalkOnDie = data[i][7];
            allMonsterSpawn.Add(row);

        }
        isLoaded = true;
    }

    public int NumRows()
    {
        return allMonsterSpawn.Count;
    }

    public RowSpawn GetAt(int i)
    {
        // An index past the end gives null, and a negative index throws.
        if (allMonsterSpawn.Count <= i)
        {
            return null;
        }
        return allMonsterSpawn[i];
    }

    /// <summary>
    /// The Find methods return the first match or null, and the FindAll methods return a new list,
    /// which is empty when nothing matches.
    /// </summary>
    public RowSpawn FindIdMonster(string find)
    {
        return allMonsterSpawn.Find(x => x.idMonster == find);
    }

    public List<RowSpawn> FindAllMonster(string find)
    {
        return allMonsterSpawn.FindAll(x => x.idMonster == find);
    }

    public RowSpawn FindNumber(string find)
    {
        return allMonsterSpawn.Find(x => x.quantity == find);
    }

    public List<RowSpawn> FindAllNumber(string find)
    {
        return allMonsterSpawn.FindAll(x => x.quantity == find);
    }
    public RowSpawn FindRoom(string find)
    {
        return allMonsterSpawn.Find(x => x.room == find);
    }

    public List<RowSpawn> FindAllRoom(string find)
    {
        // Waves are ordered as strings, not numbers, so "10" sorts before "2".
        return allMonsterSpawn.FindAll(x => x.room == find).OrderBy(y => y.wave).ToList();
    }
    public RowSpawn FindWave(string find)
    {
        return allMonsterSpawn.Find(x => x.wave == find);
    }

    public List<RowSpawn> FindAllWave(string find)
    {
        return allMonsterSpawn.FindAll(x => x.wave == find);
    }
    public RowSpawn FindLevel(string find)
    {
        return allMonsterSpawn.Find(x => x.level == find);
    }

    public List<RowSpawn> FindAllLevel(string find)
    {
        return allMonsterSpawn.FindAll(x => x.level == find);
    }
}

[System.Serializable]
public class RowSpawn
{
    public string idMonster;
    public string quantity;
    public string room;
    public string wave;
    public string level;
    public string isEllite;
    public string isTalkOnSpawn;
    public string isTalkOnDie;

}
