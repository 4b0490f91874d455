/*
 * Tracks the day's missions in one saved record. Gameplay calls advance five counters, and the
 * sixth is advanced once the other five are done. The whole record is reset from its template when
 * a new day has started.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyMissionInfo
{
    public DateTime LastTime = DateTime.Now;
    public MissionInfo[] Missions = new MissionInfo[6];
}

public class PlayerMissions : AssetSingleton<PlayerMissions>
{
    [SerializeField] private DailyMissionInfo _info = new DailyMissionInfo();

    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
            _info = SaveLoad.LoadClass<DailyMissionInfo>(SavePath);
        else
            SaveLoad.SaveClass(SavePath, _info);
        // new day will re init
        if (DateTime.Now.Date > _info.LastTime.Date)
        {
            // Deleting the file first makes Init clone the template instead of reloading the old
            // day; Init also replaces this instance.
            System.IO.File.Delete(SavePath);
            Init(Resources.Load<PlayerMissions>("Player Missions"));
        }
    }

    public DailyMissionInfo Info => _info;
    public MissionInfo[] Missions => _info.Missions;
    public MissionInfo LastMission => Missions[Missions.Length - 1];

    public void SaveData()
    {
        SaveLoad.SaveClass(SavePath, _info);
    }

    public void MissionCount(MissionInfo mission, int count = 1)
    {
        if (mission.IsRewared)
            return;
        // Progress only moves while below target, but count can overshoot it: at 4 of 5, adding 3
        // gives 7.
        if (mission.Current < mission.Target)
            mission.Current += count;
        else
            return;
        // check all missions are completed then increase special one
        if (IsAllMissionCompleted())
        {
            LastMission.Increase();
        }
        SaveData();
    }

    private bool IsAllMissionCompleted()
    {
        // The last mission is left out because it is the one being advanced; rewarded missions
        // count as done.
        for (int i = 0; i < Missions.Length - 1; i++)
        {
            if (Missions[i].IsRewared)
                continue;
            if (Missions[i].Current < Missions[i].Target)
                return false;
        }
        return true;
    }

    public void ClearStage()
    {
        MissionCount(_info.Missions[0], 1);
    }

    public void UpgradeWeapon()
    {
        MissionCount(_info.Missions[1], 1);
    }

    public void PlayGachapon()
    {
        MissionCount(_info.Missions[2], 1);
    }

    public void UseItem()
    {
        MissionCount(_info.Missions[3], 1);
    }

    public void UseSkill()
    {
        MissionCount(_info.Missions[4], 1);
    }

    public void CollectGold(int count = 1)
    {
    }

    public void DestroyCrate()
    {
    }
}
