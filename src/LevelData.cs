using UnityEngine;

/// <summary>
/// The missions of one level (Resources/ZoneInfos/Zone N/Mission M); mission i is star i.
/// </summary>
[CreateAssetMenu(menuName = "Data/Level")]
public class LevelData : ScriptableObject
{
    public MissionInfo[] MissionArray = new MissionInfo[0];

    public void SetClear(LevelInfo info)
    {
        for (int i = 0; i < MissionArray.Length && i < info.StarCollects.Length; i++)
        {
            MissionArray[i].IsClear = info.StarCollects[i];
        }
    }
}
