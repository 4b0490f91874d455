/*
 * Drives the mission tracker UI. One second after start, it pairs each mission of the current
 * stage with the TrackEntity at the same index. Depending on the mission type, it sets the row's
 * text, marks cleared missions as done and hides them, and registers an event listener or
 * coroutine. Those handlers then update the row's count, text, star sprite and isDone. Progress
 * counters are fields of this class, one per mission type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackerManager : MonoBehaviour
{
    /// <summary>
    /// Rows are matched to missions by index, so the list needs at least one entry per mission, or
    /// the indexing in Start throws.
    /// </summary>
    public List<TrackEntity> trackEntities = new List<TrackEntity>();
    /// <summary>
    /// Each counter is capped by its mission's Target; timeLeft counts the Time mission's seconds
    /// down.
    /// </summary>
    private int skillCount, goldCount, breakCount, secretCount,  timeLeft;
    /// <summary>
    /// Listeners are registered only after this one-second wait, so events posted earlier are not
    /// counted.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < AssetSingleton<PlayerStages>.Instance.Mission.MissionArray.Length; i++)
        {
            var info = AssetSingleton<PlayerStages>.Instance.Mission.MissionArray[i];
            trackEntities[i].missionInfo = info;
            BindingTrackEvent(trackEntities[i]);
        }
    }


    
    void BindingTrackEvent(TrackEntity entity)
    {
        // Logs each bound mission's Decs and IsClear at error level.
        Debug.LogError(entity.missionInfo.Decs +  entity.missionInfo.IsClear);
        switch (entity.missionInfo.Type)
        {
            case EMissionLevel.Clear:
                // The main quest shows its description and gets its star only when ON_WIN fires.
                MainQuestTrack(entity);
                EventDispatcherExtendsion.registerListener(this, EventID.ON_WIN, (sender, param) =>
                {
                    OnEndGame(entity);
                });
                break;
            case EMissionLevel.Skill:
                // A cleared mission starts its counter at Target, so SkillTrack's below-Target
                // check makes later events do nothing; the row is also hidden.
                if (entity.missionInfo.IsClear)
                {
                    skillCount = entity.missionInfo.Target;
                    entity.isDone = true;
                    entity.gameObject.SetActive(false);
                }
                entity.trackTxt.text = "use skill " + skillCount + "/" + entity.missionInfo.Target + " time";
                EventDispatcherExtendsion.registerListener(this, EventID.ON_CHARACTER_SKILL, (sender, param) =>
                {
                    SkillTrack(entity);
                });
                break;
            case EMissionLevel.Break_Obstacle:
                if (entity.missionInfo.IsClear)
                {
                    breakCount = entity.missionInfo.Target;
                    entity.isDone = true;
                    entity.gameObject.SetActive(false);
                }
                // DestroyCrate is called every time a Break_Obstacle row is bound, whether or not
                // the mission is cleared.
                AssetSingleton<PlayerMissions>.Instance.DestroyCrate();
                entity.trackTxt.text = "break " + breakCount + "/" + entity.missionInfo.Target + " obstancle";
                EventDispatcherExtendsion.registerListener(this, EventID.ON_BREAK_OBSTANCE, (sender, param) =>
                {
                    BreakTrack(entity);
                });
                break;
            case EMissionLevel.Secret:
                if (entity.missionInfo.IsClear)
                {
                    secretCount = entity.missionInfo.Target;
                    entity.isDone = true;
                    entity.gameObject.SetActive(false);
                }
                entity.trackTxt.text = "found " + secretCount + "/" + entity.missionInfo.Target + " secret";
                // Secret progress advances on ON_COLLECT_GOLD, the same event that the Gold row
                // listens to.
                EventDispatcherExtendsion.registerListener(this, EventID.ON_COLLECT_GOLD, (sender, param) =>
                {
                    SecretTrack(entity);
                });
                break;
            case EMissionLevel.Time:
                // A cleared Time mission is hidden, but its countdown still starts below.
                if (entity.missionInfo.IsClear)
                {
                    entity.trackTxt.text = string.Empty;
                    entity.gameObject.SetActive(false);
                }
                StartCoroutine(TimeTrack(entity));
                
                break;
            case EMissionLevel.HP:
                if (entity.missionInfo.IsClear)
                {
                    entity.trackTxt.text = string.Empty;
                    entity.gameObject.SetActive(false);
                }
                // This runs even for a cleared mission and sets the starting text with 100%;
                // isDone is left untouched until the first health event.
                entity.trackTxt.text = "hp must above " + entity.missionInfo.Target + " % (100%)";
                EventDispatcherExtendsion.registerListener(this, EventID.ON_CHANGE_PLAYER_HEALTH_TRACK, (sender, param) =>
                {
                    // The event param must box an int; any other type throws on the unboxing cast.
                    HealthTrack(entity, (int)param);
                });
                break;
            case EMissionLevel.Use_Weapon_Shovel:

                if (entity.missionInfo.IsClear)
                {
                    entity.trackTxt.text = string.Empty;
                    entity.gameObject.SetActive(false);
                }
                else
                {
                    entity.trackTxt.text = entity.missionInfo.Decs;
                }
                EventDispatcherExtendsion.registerListener(this, EventID.TRACK_WEAPON, (sender, param) =>
                {
                    // The param is compared with Target as a weapon id.
                    WeaponTrack(entity, (int)param);
                });
                break;
            case EMissionLevel.Gold:
                if (entity.missionInfo.IsClear)
                {
                    goldCount = entity.missionInfo.Target;
                    entity.isDone = true;
                    entity.gameObject.SetActive(false);
                }
                // The text starts at 0 even when a cleared mission has set goldCount to Target.
                entity.trackTxt.text = "collect gold " + 0 + "/" + entity.missionInfo.Target;
                EventDispatcherExtendsion.registerListener(this, EventID.ON_COLLECT_GOLD, (sender, param) =>
                {
                    GoldTrack(entity);
                });
                break;
          
        }
    }

    void MainQuestTrack(TrackEntity entity)
    {
        entity.trackTxt.text = entity.missionInfo.Decs;
    }


    /// <summary>
    /// Marks the main quest as done and fills its star; nothing here ever unsets it.
    /// </summary>
    void OnEndGame(TrackEntity entity)
    {
        entity.isDone = true;
        entity.starImg.sprite = Preload.instance.starFill;
    }
    /// <summary>
    /// Example: Target 3 with the counter at 2; one event raises it to 3, updates the text and
    /// fills the star, and later events are ignored because the counter is no longer below Target.
    /// </summary>
    void SkillTrack(TrackEntity entity)
    {
        if (skillCount < entity.missionInfo.Target)
        {
            skillCount++;
            entity.trackTxt.text = "use skill " + skillCount + "/" + entity.missionInfo.Target + " times";
            if (skillCount >= entity.missionInfo.Target)
            {
                entity.starImg.sprite = Preload.instance.starFill;
                entity.isDone = true;
            }
        }

    }

    /// <summary>
    /// Same counting rule as SkillTrack, applied to goldCount.
    /// </summary>
    void GoldTrack(TrackEntity entity)
    {
        if (goldCount < entity.missionInfo.Target)
        {
            goldCount++;
            entity.trackTxt.text = "collect gold " + goldCount + "/" + entity.missionInfo.Target;
            if (goldCount >= entity.missionInfo.Target)
            {
                entity.starImg.sprite = Preload.instance.starFill;
                entity.isDone = true;
            }
        }

    }

    /// <summary>
    /// Unlike the counting rows, this one can lose its star: with Target 50, a 49% event empties
    /// the star and clears isDone, and a later 50% event fills it again.
    /// </summary>
    void HealthTrack(TrackEntity entity,int hpPercent)
    {
        if (hpPercent < entity.missionInfo.Target)
        {
            entity.starImg.sprite = Preload.instance.starNotFill;
            entity.isDone = false;
        }
        else
        {
            entity.starImg.sprite = Preload.instance.starFill;
            entity.isDone = true;
        }
        entity.trackTxt.text = "hp must above " + entity.missionInfo.Target + " % (" + hpPercent +"%)";
    }

    /// <summary>
    /// Only a match changes anything; a later event with another id does not unset isDone.
    /// </summary>
    void WeaponTrack(TrackEntity entity,int idWeapon)
    {
        if(idWeapon == entity.missionInfo.Target)
        {
            entity.starImg.sprite = Preload.instance.starFill;
            entity.isDone = true;
        }
    }

    /// <summary>
    /// Same counting rule as SkillTrack, applied to breakCount.
    /// </summary>
    void BreakTrack(TrackEntity entity)
    {
        if (breakCount < entity.missionInfo.Target)
        {
            breakCount++;
            entity.trackTxt.text = "break " + breakCount + "/" + entity.missionInfo.Target + " obstancle";
            if (breakCount >= entity.missionInfo.Target)
            {
                entity.starImg.sprite = Preload.instance.starFill;
                entity.isDone = true;
            }
        }

    }

    /// <summary>
    /// Counts one event per call up to Target.
    /// </summary>
    void SecretTrack(TrackEntity entity)
    {
        if (secretCount < entity.missionInfo.Target)
        {
            secretCount++;
            entity.trackTxt.text = "found " + secretCount + "/" + entity.missionInfo.Target + " secret";
            if (secretCount >= entity.missionInfo.Target)
            {
                entity.starImg.sprite = Preload.instance.starFill;
                entity.isDone = true;
            }
        }
    }

    /// <summary>
    /// The star starts filled and is taken away when the countdown ends. With Target 3, the text
    /// shows 3, 2 and 1 at one-second steps, and after about 3 s the star empties and isDone
    /// becomes false.
    /// </summary>
    IEnumerator TimeTrack(TrackEntity entity)
    {
        entity.starImg.sprite = Preload.instance.starFill;
        entity.isDone = true;
        timeLeft = entity.missionInfo.Target;
        while (timeLeft> 0)
        {
            yield return new WaitForSeconds(1);
            entity.trackTxt.text = "time : " + timeLeft ;
            timeLeft--;
        }
        entity.starImg.sprite = Preload.instance.starNotFill;
        entity.isDone = false;
    }
}
