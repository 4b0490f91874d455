using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily mission panel: one row per PlayerMissions mission with its progress. A finished
/// mission can be claimed once, which marks it rewarded, saves and grants the row's reward through
/// the daily gift.
/// </summary>
public class DailyMissionUI : MonoBehaviour
{
    [SerializeField]
    private MissionRowUI[] _rows;
    [SerializeField]
    private Button[] _claimButtons;
    [SerializeField]
    private GameObject[] _claimed;
    [SerializeField]
    private RewardData[] _rewards;
    [SerializeField]
    private DailyGiftManager _dailyGift;

    private PanelActive _panel;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();

        for (int i = 0; i < _claimButtons.Length; i++)
        {
            int index = i;
            _claimButtons[i].onClick.AddListener(() => Claim(index));
        }
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            Refresh();
        }
        _panel.SetActive(active);
    }

    public void Claim(int index)
    {
        MissionInfo mission = PlayerMissions.Instance.Missions[index];
        if (mission.IsRewared || mission.Current < mission.Target)
        {
            return;
        }
        mission.IsRewared = true;
        PlayerMissions.Instance.SaveData();
        _dailyGift.Grant(_rewards[index]);
        Refresh();
    }

    /// <summary>
    /// A daily mission counts as clear once its count reaches the target, which lights the row's
    /// star.
    /// </summary>
    private void Refresh()
    {
        MissionInfo[] missions = PlayerMissions.Instance.Missions;
        for (int i = 0; i < _rows.Length && i < missions.Length; i++)
        {
            MissionInfo mission = missions[i];
            mission.IsClear = mission.Current >= mission.Target;
            _rows[i].Init(mission);
            _rows[i].SetStar();
            _claimButtons[i].gameObject.SetActive(mission.IsClear && !mission.IsRewared);
            _claimed[i].SetActive(mission.IsRewared);
        }
    }
}
