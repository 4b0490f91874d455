using UnityEngine;

/// <summary>
/// The level's missions shown when it starts, one row each, with the stars already earned.
/// Rows beyond the level's missions are hidden.
/// </summary>
public class LevelMissionUI : MonoBehaviour
{
    [SerializeField]
    private MissionRowUI[] _rows;

    public void Init(LevelData data)
    {
        MissionInfo[] missions = data.MissionArray;
        for (int i = 0; i < _rows.Length; i++)
        {
            bool hasMission = i < missions.Length;
            _rows[i].gameObject.SetActive(hasMission);
            if (hasMission)
            {
                _rows[i].Init(missions[i]);
                _rows[i].SetStar();
            }
        }
    }
}
