/*
 * Persists the stars, chests and reached level for every zone. It also holds the zone and level
 * being played, which CompleteMission, OpenChest and GetCurrentLevelInfo index into, so
 * CurrentZone and CurrentLevel must be set first. Access to levels and zones follows the first
 * star flag of the preceding level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStages : AssetSingleton<PlayerStages>
{
    [SerializeField] private List<ZoneInfo> _zoneInfos = new List<ZoneInfo>() { new ZoneInfo() };
    private LevelData _mission;
    private int _currentZone;
    private int _currentLevel;

    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
        {
            _zoneInfos = SaveLoad.LoadList<ZoneInfo>(SavePath);
            // A loaded file is padded to at least three zones, and each added zone saves the list.
            for (int i = _zoneInfos.Count; i < 3; i++)
                AddZone();
            for (int i = 0; i < _zoneInfos.Count; i++)
            // Get playable level 
                _zoneInfos[i].CurrentLevel = GetPlayableLevel(i);
        }
        else
            SaveLoad.SaveList(SavePath, _zoneInfos);
        _mission = CreateInstance<LevelData>();
    }

    public LevelData Mission { get { return _mission; } set { _mission = value; } }
    public List<ZoneInfo> ZoneInfos => _zoneInfos;
    public int CurrentZone { get { return _currentZone; } set { _currentZone = value; } }
    public int CurrentLevel
    {
        get { return _currentLevel; }
        set { _currentLevel = value; }
    }
    public bool IsMissionComplete { get; set; }
    public int LastStar { get; set; }
    public void AddZone()
    {
        _zoneInfos.Add(new ZoneInfo());
        SaveLoad.SaveList(SavePath, _zoneInfos);
    }
    public void AddLevel(int zone)
    {
        _zoneInfos[zone].LevelInfos.Add(new LevelInfo(_zoneInfos[zone].LevelInfos.Count));
        SaveLoad.SaveList(SavePath, _zoneInfos);
    }

    public void CompleteMission(int missionIndex)
    {
        IsMissionComplete = true;
        // IsMissionComplete is set even when this star was already owned; the star total and the
        // save change only on first collection.
        if (_zoneInfos[_currentZone].LevelInfos[_currentLevel].StarCollects[missionIndex])
            return;
        _zoneInfos[_currentZone].LevelInfos[_currentLevel].StarCollects[missionIndex] = true;
        _zoneInfos[_currentZone].TotalStar++;
        SaveLoad.SaveList(SavePath, _zoneInfos);
    }

    public LevelInfo GetCurrentLevelInfo()
    {
        return _zoneInfos[_currentZone].LevelInfos[_currentLevel];
    }

    public int GetPlayableLevel(int zone)
    {
        // Returns the last index when the last level has its first star, otherwise the first level
        // without it; e.g. first-star flags T,T,F,F,F give 2.
        var list = _zoneInfos[zone].LevelInfos;
        // Check last item is completed
        if (list[list.Count - 1].IsUnlocked)
            return list.Count - 1;
        // Get available level
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsUnlocked)
                return i;
        }
        return 0;
    }

    public bool IsLevelUnlock(int level)
    {
        // first level always unlock
        if (level == 0)
            return true;
        // A level opens when the level before it in the current zone has its first star.
        return _zoneInfos[_currentZone].LevelInfos[level - 1].IsUnlocked;
    }

    public bool IsZoneUnlock(int zone)
    {
        // first zone always unlock
        if (zone == 0)
            return true;
        // A zone opens when the previous zone's last level has its first star.
        var index = _zoneInfos[zone - 1].LevelInfos.Count - 1;
        return _zoneInfos[zone - 1].LevelInfos[index].IsUnlocked;
    }
    public void OpenChest(int chestIndex)
    {
        // Opening is one-way; repeated calls neither change nor save anything.
        if (_zoneInfos[_currentZone].ChestOpened[chestIndex])
            return;
        _zoneInfos[_currentZone].ChestOpened[chestIndex] = true;
        SaveLoad.SaveList(SavePath, _zoneInfos);
    }
}
