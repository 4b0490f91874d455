/*
 * Plays single levels through scripted input, then checks the printed screen, Time.timeScale and
 * component state. It covers the story trigger and guide arrow, the boss's talks and Shot skill,
 * the Bazooka's blast radius, pause, the spike trap, the secret and gold missions, and the ad
 * reward on the win panel. IntoBossRoom and ThirdMissionRow are shared setup: the first brings
 * level 5 to the boss's first talk, and the second loads a zone 1 level with a chosen mission set.
 * Every test ends by requiring that the engine host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level jobs not covered elsewhere: story points and talk, boss skills, area damage, pause, hazards.</summary>
[Collection("Engine")]
public class MoreLevelJobTests
{
    /// <summary>
    /// Returns the first line of a dialogue asset loaded from Resources by name, so tests compare
    /// against the asset's own text instead of a copy; a name with no asset makes Load return null
    /// and the Lines access throw.
    /// </summary>
    private static string Line(string dialogue) => Resources.Load<DialogueData>("Dialogues/" + dialogue).Lines[0];

    // Level 5: room 1's three enemies shot down, through the opened gate into room 2, where the
    // boss spawns and starts talking. Returns the player's health.
    internal static PlayerHp IntoBossRoom()
    {
        PlayerHp hp = Play.Level("5");
        Play.Do("tap CloseQuest", "stick 1 0", "wait 1", "stick 0 0", "press Shoot");
        // Keeps shooting until the gate's collider is disabled, the signal this helper uses for
        // room 1 being cleared, allowing up to 20 seconds.
        Play.Until(() => Object.FindObjectOfType<GateController>().GetComponent<Collider2D>().enabled == false, 20f);
        Play.Do("release Shoot", "wait 6", "stick 1 0");
        // Walks right until x passes 18.5, the point taken here as being inside room 2, then stops
        // the stick.
        Play.Until(() => PlayerInfo.instance.transform.position.x > 18.5f, 3f);
        Play.Do("stick 0 0");
        // Returns only once the talk panel is on screen, so callers begin with the boss's spawn
        // talk open and time held.
        Play.Until(() => HostScreen.Show().Contains("TalkerName"), 5f);
        return hp;
    }

    // ---- Story point and guide arrow (level 1) -------------------------------------------

    [Fact]
    public void StoryPointHoldsTimeForItsDialogueThenGoesAndTheArrowLeadsOn()
    {
        Play.Level("1");
        SpriteRenderer arrow = Object.FindObjectOfType<ArrowToStory>().spRen;
        Play.Do("tap CloseQuest");
        Assert.True(arrow.enabled);
        Assert.Equal(new Vector3(2f, 3f, 0f), arrow.transform.position); // within 5: above the story point
        Assert.True(Vector3.Distance(Vector3.down, arrow.transform.right) < 0.01f); // pointing down at it
        Assert.DoesNotContain("TalkerName", Play.Do("stick 1 0", "wait 0.04", "stick 0 0", "press Shoot", "wait 0.3", "release Shoot")); // a shot through it starts no talk
        Assert.NotNull(Object.FindObjectOfType<TriggerStory>());
        // Walking on into the story point opens its dialogue; time stays at 0 until Next is
        // tapped, and the trigger object is gone afterwards.
        Assert.Contains("Content: " + Line("Story"), Play.Do("stick 1 0", "wait 0.5"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap Next");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<TriggerStory>());
        Play.Do("wait 1.5", "stick 0 0");
        Assert.False(arrow.enabled); // the room closed behind the player
        Play.Do("press Shoot", "wait 8");
        Assert.True(arrow.enabled); // the gate opened: toward the teleporter, from the player
        // Once the room is cleared, the arrow sits on the player rather than above a target, and
        // it points right.
        Assert.Equal(PlayerInfo.instance.transform.position, arrow.transform.position);
        Assert.True(Vector3.Distance(Vector3.right, arrow.transform.right) < 0.01f);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The talkative boss (level 5's table row asks for both talks) --------------------

    [Fact]
    public void BossTalksWhenItAppearsAndWhenItDiesWithTimeHeldMeanwhile()
    {
        IntoBossRoom();
        Assert.Contains("Content: " + Line("Boss Spawn"), HostInput.Do("screen"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap Next");
        Assert.Equal(1f, Time.timeScale);
        EnemyHP boss = Play.All<EnemyHP>().Single();
        // A hit far larger than any health kills the boss at once, so the die talk is on screen
        // within 0.1 s.
        boss.TakeDmgCalculate(100000, false);
        Assert.Contains("Content: " + Line("Boss Die"), Play.Do("wait 0.1"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap Next");
        Assert.Equal(1f, Time.timeScale);
        // Unity's overloaded == treats a destroyed object as null even while the C# reference
        // remains, so this confirms the boss object was destroyed.
        Assert.True(boss == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The boss's Shot skill --------------------------------------------------------

    [Fact]
    public void BossShotSkillFiresAtThePlayerForOneAndAHalfTimesTheBossDamage()
    {
        PlayerHp hp = IntoBossRoom();
        Play.Do("tap Next");
        // The spawn talk is dismissed first; the boss carries exactly one AttachSkill, and its
        // first skill must be the Shot clone.
        EnemySkill shot = Play.All<AttachSkill>().Single().listSkill[0];
        Assert.Equal("Shot(Clone)", shot.name);
        Play.Until(() => shot.isOnSkill, 5f);
        GameObject bullet = Play.Named("Boss Bullet(Clone)");
        // Health and armor are summed because the bullet's damage may land on either.
        float before = hp.currHp + hp.currArmor;
        Play.Until(() => bullet == null, 1f);
        Assert.Equal(15f, before - hp.currHp - hp.currArmor); // (6 + 1 × level 4) × 150 %
        Play.Do("wait 1");
        Assert.False(shot.isOnSkill);
        Assert.InRange(shot.currCooldown, 2.5f, 3.5f); // restarted at 4 when it fired
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The Bazooka's rocket blast ---------------------------------------------------

    [Fact]
    public void RocketBlastHurtsEveryEnemyWithinItsRadiusAndNoneBeyond()
    {
        Play.Boot(true);
        Play.Carry("Bazooka", 0);
        Play.Load("4");
        Play.Do("tap CloseQuest", "stick 1 0", "wait 1", "stick 0 0");
        // Waits for the three enemies to spawn; the lookups below need two or more EnemyMelee and
        // exactly one EnemySuicideAttack among them.
        Play.Until(() => Play.All<EnemyHP>().Count() == 3, 3f);
        EnemyHP[] near = Play.All<EnemyMelee>().Select(m => m.GetComponent<EnemyHP>()).ToArray();
        EnemyHP far = Play.All<EnemySuicideAttack>().Single().GetComponent<EnemyHP>();
        Vector3 at = PlayerInfo.instance.transform.position;
        // Placing the enemies relative to the player makes the blast geometry independent of where
        // they spawned.
        near[0].transform.position = at + new Vector3(3f, 0f, 0f);
        near[1].transform.position = at + new Vector3(3.8f, 0.8f, 0f); // 1.1 behind the first
        far.transform.position = at + new Vector3(7.5f, -2f, 0f); // beyond the blast and the aim
        Play.Do("press Shoot");
        Play.Until(() => near[0].currHp < near[0].maxHp, 1f);
        Assert.Equal(2, PlayerInfo.instance.atk.GetCurrAmmo());
        Assert.All(near, e => Assert.Equal(e.maxHp - 44f, e.currHp)); // the Bazooka's 40 + 10% (Power) each
        Assert.Equal(far.maxHp, far.currHp);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Pause and resume -------------------------------------------------------------

    [Fact]
    public void PauseStopsTimeAndTheWalkUntilResume()
    {
        Play.Level("1");
        // The stick is still held up when Pause is tapped, and the pause panel hides the Shoot
        // button.
        string paused = Play.Do("tap CloseQuest", "stick 0 1", "tap Pause");
        Assert.Contains("[PanelPause]", paused);
        Assert.DoesNotContain("buttons: Shoot", paused);
        Assert.Equal(0f, Time.timeScale);
        Vector3 at = PlayerInfo.instance.transform.position;
        // With the stick held and time at 0, a second of frames must leave the player exactly
        // where they were.
        Play.Do("wait 1");
        Assert.Equal(at, PlayerInfo.instance.transform.position);
        // Resume is tapped without touching the stick again, so the held input carries on and the
        // player must climb more than 0.5 within half a second.
        string resumed = Play.Do("tap Resume", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("[PanelPause]", resumed);
        Assert.Contains("buttons: Shoot", resumed);
        Assert.True(PlayerInfo.instance.transform.position.y > at.y + 0.5f);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Hazards and stage missions (level 3's spike trap, level 4's secret, level 2's gold) --

    [Fact]
    public void SpikeTrapHurtsOnEachStepOntoItNotWhileStandingOnIt()
    {
        PlayerHp hp = Play.Level("3");
        // Down-right steps onto the trap; the wait ends at the first armor loss, which must leave
        // exactly 25.
        Play.Do("tap CloseQuest", "stick 1 -1", "wait 0.1");
        Play.Until(() => hp.currArmor < 30, 1f);
        Assert.Equal(25, hp.currArmor);
        Play.Do("stick 0 0", "wait 0.5");
        Assert.Equal(25, hp.currArmor); // still on it
        // Stepping off up-left and back down-right counts as a second step, taking armor to 20,
        // while health is asserted at 120.
        Play.Do("stick -1 1", "wait 0.6", "stick 1 -1", "wait 0.6", "stick 0 0");
        Assert.Equal(20, hp.currArmor);
        Assert.Equal(120f, hp.currHp);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Zone 1's level with the given missions; returns the row of its third mission.
    private static TrackEntity ThirdMissionRow(string mission, string level)
    {
        Play.Boot(true);
        // The mission set is assigned before Load so the loaded level's tracker is built from it;
        // trackEntities[2] is its third row.
        PlayerStages.Instance.Mission = Resources.Load<LevelData>("ZoneInfos/Zone 1/" + mission);
        Play.Load(level);
        return Object.FindObjectOfType<TrackerManager>().trackEntities[2];
    }

    [Fact]
    public void SecretIsFoundByWalkingOntoItAndFillsTheSecretMission()
    {
        TrackEntity row = ThirdMissionRow("Mission 4", "4");
        Assert.Contains("QuestTxt: found 0/1 secret", Play.Do("tap CloseQuest", "wait 1"));
        // Walking up-right for half a second reaches the secret: it is removed, its row is done,
        // and no gold is granted.
        Play.Do("stick 1 1", "wait 0.5", "stick 0 0");
        Assert.Null(Object.FindObjectOfType<SecretItem>());
        Assert.True(row.isDone);
        Assert.Contains("QuestTxt: found 1/1 secret", HostInput.Do("screen"));
        Assert.Equal(0, GamePlayManager.instance.goldAquirred);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GoldMissionCountsEachGoldPickupOnItsOwnRow()
    {
        TrackEntity row = ThirdMissionRow("Mission 2", "2");
        Assert.Contains("QuestTxt: collect gold 0/3", Play.Do("tap CloseQuest", "wait 1"));
        // Each CollectGold call counts as one pickup whatever its amount, so three calls of 20
        // give 3/3 rather than a total of 60.
        GamePlayManager.instance.CollectGold(20);
        Assert.Contains("QuestTxt: collect gold 1/3", HostInput.Do("screen"));
        GamePlayManager.instance.CollectGold(20);
        GamePlayManager.instance.CollectGold(20);
        Assert.True(row.isDone);
        Assert.Contains("QuestTxt: collect gold 3/3", HostInput.Do("screen"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Double the run's coins by watching an ad -------------------------------------

    [Fact]
    public void WinPanelOffersTheRunsCoinsAgainForAnAdAndSaysSoWithoutOne()
    {
        Play.Level("1");
        GamePlayManager.instance.CollectGold(7);
        var teleporter = Play.Named("Teleporter").GetComponent<TelePortEndGame>();
        // Posting END_GAME with true from the teleporter opens the win panel without walking the
        // level to its end.
        teleporter.postEvent(EventID.END_GAME, true);
        // With no rewarded ad loaded, tapping the inactive button keeps the coin line at +7 and
        // shows the unavailable message.
        Assert.Contains("CoinTxt: +7", Play.Do("tap AdsInactive"));
        Assert.Contains("Message: Not available ads", HostInput.Do("screen"));

        // Level 1 is loaded again so the ad case starts a fresh run with its own 7 gold.
        Play.Level("1");
        GamePlayManager.instance.CollectGold(7);
        // With a rewarded ad marked loaded, WatchAds doubles the run's 7 gold to 14 and the coin
        // line leaves the screen.
        AdNetwork.RewardedAdNetwork.LoadForTest(true);
        Play.Named("Teleporter").GetComponent<TelePortEndGame>().postEvent(EventID.END_GAME, true);
        string shown = Play.Do("tap WatchAds");
        Assert.Equal(14, GamePlayManager.instance.goldAquirred);
        Assert.DoesNotContain("CoinTxt", shown);
        Assert.Empty(EngineHost.Exceptions);
    }
}
