/*
 * On start, fills the mission panel from the current stage's mission and shows the stage label,
 * with zone and level counted from one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowQuestInGame : MonoBehaviour
{
    public LevelMissionUI levelMissionUI;
    public PanelActive panel;
    public Text levelTxt;
    void Start()
    {
        levelMissionUI.Init(AssetSingleton<PlayerStages>.Instance.Mission);
        panel.SetActive(true);
        // Stored values start at 0, so zone 0 and level 2 read "Stage  1 - 3".
        levelTxt.text = "Stage  " + (AssetSingleton<PlayerStages>.Instance.CurrentZone + 1) + " - " + (AssetSingleton<PlayerStages>.Instance.CurrentLevel + 1);
    }
}
