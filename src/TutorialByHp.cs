/*
 * Runs a health-driven tutorial on an enemy. Play starts paused while the camera focuses on the
 * enemy and an intro dialogue plays. Each damage event then compares the health fraction against
 * 0.8, 0.6 and 0.3, with currStep (starting at 3) gating the stages so that each runs once and in
 * order. Saved preferences mark the tutorial done on lethal damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialByHp : MonoBehaviour
{
    EnemyHP myHp;
    public DialogueData[] dialogDatas;

    int currStep = 3;
    bool doneTutotialItem = false;

    void Start()
    {
        myHp = GetComponent<EnemyHP>();
        // Plain assignment replaces any damage handler already on EnemyHP, while the lethal
        // handler is added alongside others.
        myHp.deleOnTakeDmg = OnHpChange;
        myHp.deleOnTakeLethalDmg += CompleteTutorial;

        Time.timeScale = 0;

        CameraFollow.instance.FocusTarget(gameObject, () =>
        {
            DialogueManager.Instance.Show(dialogDatas[0]);
            DialogueManager.Instance.RegisterOnEnd(() =>
            {
                CameraFollow.instance.OffFocus(true);
                Time.timeScale = 1;
                Tutorial.Instance.Show((int)TutorialSetp.Fire);
            });
        }, true, 2f);
    }

    bool CompleteTutorial()
    {
        // Saved under the "Tutorial" key so completion persists.
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.Save();
        return false;
    }

    bool OnHpChange()
    {
        if (myHp.currHp / myHp.maxHp < 0.8f && currStep == 3)
        {
            Time.timeScale = 0;
            DialogueManager.Instance.Show(dialogDatas[1]);
            DialogueManager.Instance.RegisterOnEnd(() =>
            {
                Tutorial.Instance.Show((int)TutorialSetp.Skill);
            });

            // Advanced at once, so a single hit taking health from 100% to 55% also runs the 0.6
            // stage in this same call.
            currStep++;
        }

        if (myHp.currHp / myHp.maxHp < 0.6f && currStep == 4)
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            List<GameObject> listHighlightObj = new List<GameObject>() { player };
            DialogueManager.Instance.Show(dialogDatas[2]);
            Time.timeScale = 0;
            CanvasGamePlay.instance.gameObject.SetActive(false);

            DialogueManager.Instance.RegisterOnEnd(() =>
            {
                CanvasGamePlay.instance.gameObject.SetActive(false);
                CameraFollow.instance.Tutorial(gameObject, listHighlightObj, () =>
                {
                    CameraFollow.instance.isFocus = false;
                    Time.timeScale = 1;
                    this.registerListener(EventID.ON_CHANGE_PLAYER_HEALTH_TRACK, (sender, param) =>
                    {
                        OnPlayerChangeHp();
                    });
                });
                // Advanced only when the dialogue ends, so the 0.3 stage cannot fire before then.
                currStep++;
            });
        }

        if (myHp.currHp / myHp.maxHp < 0.3f && currStep == 5)
        {
            Time.timeScale = 0;
            DialogueManager.Instance.Show(dialogDatas[3]);
            DialogueManager.Instance.RegisterOnEnd(() =>
            {
                Tutorial.Instance.Show((int)TutorialSetp.Swap);
            });

            currStep++;
        }

        return false;
    }

    void OnPlayerChangeHp()
    {
        // The flag makes every later player health event do nothing here.
        if (!doneTutotialItem)
        {
            CameraFollow.instance.OffTutorial();
            Tutorial.Instance.Show((int)TutorialSetp.Consume);
            doneTutotialItem = true;
        }
    }
}
