/*
 * Drives the end-of-level and pause UI. An END_GAME event pauses time; on a win it shows panel 0,
 * stars each mission from the tracker, records completed missions and pays out collected gold and
 * experience, and on a loss it hands over to the continue popup. BtnWorldMap and ReloadBtn restore
 * the time scale before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PanelEndGame : MonoBehaviour
{
    public TaskDisplay[] allTask;
    public TrackerManager trackManager;
    public Text diamondTxt;

    public GameObject[] allPanel;
    public GameObject ingamepanel;
    public ContinuePopup continueScript;
    public Text levelTxt;

    public static PanelEndGame instance;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        this.registerListener(EventID.END_GAME, (sender, param) =>
        {
            OnEndGame((bool)param);
        });

        // Zone and level are stored from zero, so zone 0, level 2 reads "Stage  1 - 3 Complete".
        levelTxt.text = "Stage  " + (AssetSingleton<PlayerStages>.Instance.CurrentZone + 1) + " - " + (AssetSingleton<PlayerStages>.Instance.CurrentLevel + 1) + " Complete";
        ActivePanel(-1);
    }

    void OnEndGame(bool isWin)
    {
        // Time stays stopped until PauseGame(false), BtnWorldMap or ReloadBtn sets it back to 1.
        Time.timeScale = 0;
        //gamewin
        if (isWin)
        {
            this.postEvent(EventID.ON_WIN);
            ActivePanel(0);
            BindMissionTrack();
            AutoSingleton<Analytics>.Instance.StageDone(AssetSingleton<PlayerStages>.Instance.CurrentZone + 1, AssetSingleton<PlayerStages>.Instance.CurrentLevel + 1);
        }
        else //gamelose
        {
            continueScript.OnPlayerDeath();
        }

    }

    public void BindMissionTrack()
    {
        AssetSingleton<PlayerMissions>.Instance.ClearStage();
        //stars complete
        for (int i = 0; i < allTask.Length; i++)
        {
            // trackEntities must have at least as many entries as allTask, matched by index. In
            // the Tutorial scene every star shows filled, but no mission is recorded as complete.
            bool isDone = trackManager.trackEntities[i].isDone;
            if (SceneManager.GetActiveScene().name == "Tutorial") isDone = true;

            allTask[i].starImg.sprite = (isDone == true) ? Preload.instance.starFill : Preload.instance.starNotFill;
            allTask[i].trackTxt.text = trackManager.trackEntities[i].trackTxt.text;

            //mission complete 
            if (isDone)
            {
                if (SceneManager.GetActiveScene().name != "Tutorial")
                {
                    AssetSingleton<PlayerStages>.Instance.CompleteMission(i);
                }

            }
        }

    }

    public void BindCollected()
    {
        AssetSingleton<PlayerMissions>.Instance.CollectGold(GamePlayManager.instance.goldAquirred);
        // Diamonds are only shown here. Gold goes both to mission tracking and to resources, and
        // experience goes to resources.
        diamondTxt.text = string.Empty + GamePlayManager.instance.diamondAquired;
        AssetSingleton<PlayerResources>.Instance.AddGold(GamePlayManager.instance.goldAquirred);
        AssetSingleton<PlayerResources>.Instance.AddExp(GamePlayManager.instance.expAquired);


    }
    public void BtnWorldMap()
    {

        Time.timeScale = 1;
        LoadingBetweenScenes.LoadScene("Hall");
    }

    public void ReloadBtn()
    {
        // The time scale is reset first because an end or pause screen may have left it at 0.
        Time.timeScale = 1;
        LoadingBetweenScenes.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Index -1 shows only the in-game panel. Only the win and lose panels (0 and 1) call
    /// BindCollected and pay out the rewards.
    /// </summary>
    public void ActivePanel(int panelIndex)
    {
        // This is posted on every call, so PauseGame(true), which posts it too, sends it twice.
        this.postEvent(EventID.ON_LOSE_FOCUS);
        if (panelIndex == -1)
        {
            ingamepanel.SetActive(true);
        }
        else
        {
            ingamepanel.SetActive(false);
        }

        for (int i = 0; i < allPanel.Length; i++)
        {
            if (i == panelIndex)
            {
                allPanel[i].SetActive(true);
            }
            else
            {
                allPanel[i].SetActive(false);
            }
        }
        // Panel 2 is the only one that skips the camera change.
        if (panelIndex != 2)
        {
            CameraFollow.instance.OffFocus(false);
        }
        // Each call with 0 or 1 pays the rewards again.
        if (panelIndex == 0 || panelIndex == 1)
        {
            BindCollected();
        }
    }

    public void PauseGame(bool isPause)
    {
        if (isPause)
        {
            this.postEvent(EventID.ON_LOSE_FOCUS);
            Time.timeScale = 0;
            ActivePanel(3);
        }
        else
        {
            Time.timeScale = 1;
            ActivePanel(-1);
        }
    }
}
