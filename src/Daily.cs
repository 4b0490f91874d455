/*
 * Holds data for daily gifts: a menu-creatable asset with one reward, and three tracked dates.
 */
using System;

using UnityEngine;

[CreateAssetMenu (menuName = "Data/Daily Gift")]
public class DailyGiftData : ScriptableObject
{
    public RewardData RewardData = new RewardData();
}

[Serializable]
public class DailyGiftTimeData
{
    public DateTime StartDay;
    public DateTime CurrentDay;
    public DateTime RewardDay;
}
