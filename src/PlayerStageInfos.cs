/*
 * Defines the saved progress for a zone and its levels. Each zone starts with five levels and five
 * chest flags, and each level keeps three star flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZoneInfo
{
    public int TotalStar;
    public int CurrentLevel;
    public bool[] ChestOpened;
    public List<LevelInfo> LevelInfos;

    public ZoneInfo()
    {
        ChestOpened = new bool[5];
        LevelInfos = new List<LevelInfo>()
        {
            new LevelInfo( 0 ), new LevelInfo( 1 ), new LevelInfo( 2 ),
            new LevelInfo( 3 ), new LevelInfo( 4 ),
        };
    }
}

[Serializable]
public class LevelInfo
{
    public int Index;
    public bool[] StarCollects = new bool[3];
    public LevelInfo(int index)
    {
        Index = index;
    }

    /// <summary>
    /// Reads only the first star flag; PlayerStages uses it to open the next level.
    /// </summary>
    public bool IsUnlocked => StarCollects[0];

    public int TotalStars
    {
        get
        {
            int total = 0;
            for (int i = 0; i < StarCollects.Length; i++)
                if (StarCollects[i])
                    total++;
            return total;
        }
    }
}
