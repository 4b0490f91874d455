/*
 * Plays the level scenes through the host. The tests cover winning level 1 from the Hall, kills
 * and exp pickup, enemy damage through armour to a loss and Replay, and the revive passive. They
 * also cover ammo and reloading, the active skill, the Freeze and Potion items, and the tutorial
 * scene. Play.Level hands back the loaded player's health component, and after Play.IntoRoom two
 * enemies are awaited in the first room. Tests read component fields directly and use the screen
 * text for UI, and each ends by requiring no engine exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level jobs, played in the level scenes the host builds.</summary>
[Collection("Engine")]
public class LevelJobTests
{
    // ---- Hall → level 1 → win ----------------------------------------------

    [Fact]
    public void LevelIsWonByClearingItsRoomAndReachingTheTeleporter()
    {
        Play.Boot(true);
        // Starts from the start scene; after six seconds the player walks north to the map, opens
        // it and plays the selected level 1.
        HostInput.Start();
        Play.Do("wait 6", "stick 0 1", "wait 1", "stick 0 0", "tap Interact", "tap Play", "wait 6");
        Assert.Equal("1", Play.Scene);
        int gold = PlayerResources.Instance.Info.Gold;
        Collider2D gate = Object.FindObjectOfType<GateController>().GetComponent<Collider2D>();
        Play.Do(Play.IntoRoom);
        // Two enemies spawn after entering the room, and the gate collider stays on while they
        // live.
        Play.Until(() => Play.All<EnemyHP>().Count() == 2, 1f);
        Assert.True(gate.enabled);
        // Using the skill once fulfils level 1's quest.
        Assert.Contains("QuestTxt: use skill 1/1 times", Play.Do("tap Skill"));
        Play.Do("press Shoot", "wait 6");
        Assert.Empty(Play.All<EnemyHP>());
        Assert.False(gate.enabled);
        // With the room cleared the gate opens, and walking east reaches the teleporter and the
        // win panel.
        string won = Play.Do("release Shoot", "wait 4", "stick 1 0", "wait 3");
        Assert.Contains("[PanelWin]", won);
        Assert.Contains("LevelTxt: Stage  1 - 1 Complete", won);
        // The run's gold is added to the wallet, and both stars for level 1-1 are collected.
        int run = GamePlayManager.instance.goldAquirred;
        Assert.True(run > 0);
        Assert.Equal(gold + run, PlayerResources.Instance.Info.Gold);
        bool[] stars = PlayerStages.Instance.ZoneInfos[0].LevelInfos[0].StarCollects;
        Assert.True(stars[0] && stars[1]);
        string hall = Play.Do("tap WorldMap", "wait 6");
        Assert.Equal("Hall", Play.Scene);
        // The trailing newline ensures that a longer number which merely starts with the expected
        // total cannot match.
        Assert.Contains("Gold: " + (gold + run) + "\n", hall);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- A player bullet kills an enemy, its drops reach the counters -----

    [Fact]
    public void ShotEnemiesDieAndTheirExpFliesToTheCounter()
    {
        Play.Level("1");
        int deaths = 0;
        // Counts ON_ENEMY_DIE events raised through the player's listener registry.
        PlayerInfo.instance.registerListener(EventID.ON_ENEMY_DIE, (sender, param) => deaths++);
        Play.Do(Play.IntoRoom);
        Play.Until(() => Play.All<EnemyHP>().Count() == 2, 1f);
        EnemyHP[] enemies = Play.All<EnemyHP>().ToArray();
        Play.Do("press Shoot");
        Play.Until(() => deaths == 1, 3f);
        // A destroyed Unity object compares equal to null, so exactly one null entry means exactly
        // one death.
        Assert.Single(enemies, e => e == null);
        // The first kill leaves a single exp drop worth 5.
        Assert.Equal(5, Play.All<GoldDrop>().Single(d => d.resource == EResource.Exp).amount);
        Play.Do("wait 2");
        Assert.Equal(2, deaths);
        Assert.All(enemies, e => Assert.True(e == null));
        // The first exp touched the player and flew to the counter; the second lies out of reach.
        Assert.Equal(5, GamePlayManager.instance.expAquired);
        Assert.Contains("ExpTxt: 5\n", HostInput.Do("screen"));
        Assert.Single(Play.All<GoldDrop>(), d => d.resource == EResource.Exp);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Enemies chase and hit, armour first; the loss and Replay -----------

    [Fact]
    public void EnemiesWearTheArmourDownBeforeHealthUntilThePlayerLosesAndReplays()
    {
        PlayerHp hp = Play.Level("1");
        Play.Do(Play.IntoRoom);
        Play.Do("wait 1");
        // After a second of contact the enemies have cut into the 30-point armour without touching
        // the 120 health.
        Assert.InRange(hp.currArmor, 1, 29);
        Assert.Equal(120f, hp.currHp);
        Play.Do("wait 3");
        // Once the armour is gone, health takes the hits.
        Assert.Equal(0, hp.currArmor);
        Assert.InRange(hp.currHp, 1f, 119f);
        string lost = Play.Do("wait 12");
        Assert.Contains("[PanelLose]", lost);
        Assert.Contains("LoseTxt: You died", lost);
        // The loss pauses the game at time scale 0; Replay reloads level 1 with full health and
        // time scale 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap Replay", "wait 6");
        Assert.Equal("1", Play.Scene);
        Assert.Equal(120f, PlayerInfo.instance.myHp.currHp);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- A lethal hit cancelled once by the hero passive ReviveOnDeath -----------------

    [Fact]
    public void SecondLifeRevivesTheHeroOnceAtThirtyPercent()
    {
        Play.Boot(true);
        PlayerHeroes.Instance.HeroData = PlayerHeroes.Instance.GetHeroData("Broccoli");
        PlayerHp hp = Play.Load("1");
        Play.Do("tap CloseQuest");
        // A 1000-damage hit is lethal; Broccoli's passive revives the hero at 30% of maxHp with
        // invincibility while time keeps running.
        hp.TakeDmgCalculate(1000, false);
        Play.Do("wait 2.5");
        Assert.Equal(hp.maxHp * 0.3f, hp.currHp);
        Assert.True(hp.isInvicible);
        Assert.Equal(1f, Time.timeScale);
        Play.Do("wait 5");
        // The revive works once, so after the invincibility ends a second lethal hit brings the
        // lose panel.
        hp.TakeDmgCalculate(1000, false);
        Assert.Contains("[PanelLose]", Play.Do("wait 2"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Shoot, reload, switch weapons -------------------------------------------------

    [Fact]
    public void ShootingSpendsAmmoReloadRefillsItAndTheSecondWeaponSwitchesIn()
    {
        Play.Boot(true);
        Play.Carry("Bazooka", 1);
        Play.Load("1");
        PlayerAttack atk = PlayerInfo.instance.atk;
        // One shot from the 12-round weapon in slot 0 shows 11 / 12; the Bazooka sits in slot 1.
        Assert.Contains("AmmoTxt: 11 / 12", Play.Do("tap CloseQuest", "press Shoot"));
        Play.Until(() => atk.GetCurrAmmo() == 0, 4f);
        Play.Do("wait 1.2");
        // A check inside the reload shows the clip staying empty, and the refill follows within
        // half a second.
        Assert.Equal(0, atk.GetCurrAmmo()); // reloading: no shots
        Play.Until(() => atk.GetCurrAmmo() == 12, 0.5f);
        Play.Do("release Shoot");
        string swapped = Play.Do("tap ChangeWeapon");
        Assert.Equal("Bazooka", atk.currGunData.name.Replace("(Clone)", ""));
        // The Bazooka shows its own 3-round clip; one press and release fires once, and switching
        // back shows slot 0 still full.
        Assert.Contains("AmmoTxt: 3 / 3", swapped);
        Play.Do("press Shoot", "release Shoot");
        Assert.Equal(2, atk.GetCurrAmmo());
        Assert.Contains("AmmoTxt: 12 / 12", Play.Do("tap ChangeWeapon"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Hero active skill -----------------------------------------------------------

    [Fact]
    public void DodgeSkillMakesTheHeroInvincibleThenWaitsOutItsCooldown()
    {
        PlayerHp hp = Play.Level("1");
        int casts = 0;
        PlayerInfo.instance.registerListener(EventID.ON_CHARACTER_SKILL, (sender, param) => casts++);
        // Casting starts the cooldown at 100% and raises one ON_CHARACTER_SKILL event.
        Assert.Contains("SkillCooldown: 100%", Play.Do("tap CloseQuest", "tap Skill"));
        Assert.Equal(1, casts);
        hp.TakeDmgCalculate(50, false);
        // While the dodge lasts, the 50 damage is ignored and armour stays at 30.
        Assert.Equal(30, hp.currArmor);
        // Three seconds later invincibility has ended and a tap during cooldown raises no event;
        // after 9.5 seconds more the skill casts again.
        Play.Do("wait 3", "tap Skill");
        Assert.False(hp.isInvicible);
        Assert.Equal(1, casts);
        Play.Do("wait 9.5", "tap Skill");
        Assert.Equal(2, casts);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Freeze stops the enemies, then they go on -------------------------------------

    [Fact]
    public void FreezeItemStopsTheEnemiesForThreeSeconds()
    {
        Play.Boot(true);
        PlayerItems.Instance.AddItem(EItem.Freeze, 1);
        PlayerHp hp = Play.Load("1");
        Play.Do(Play.IntoRoom);
        // Using Freeze spends the single item that was added.
        Play.Do("tap Freeze", "wait 1");
        Assert.Equal(0, PlayerItems.Instance.Infos[EItem.Freeze]);
        EnemyAI[] enemies = Play.All<EnemyAI>().ToArray();
        Assert.Equal(2, enemies.Length);
        Vector3[] at = enemies.Select(e => e.transform.position).ToArray();
        int armour = hp.currArmor;
        Play.Do("wait 2.5");
        // During the freeze the enemies are inactive, have not moved and have not worn the armour
        // down; a second later they act and move again.
        Assert.All(enemies, e => Assert.False(e.isOnActive));
        Assert.Equal(at, enemies.Select(e => e.transform.position));
        Assert.True(hp.currArmor >= armour);
        Play.Do("wait 1");
        Assert.All(enemies, e => Assert.True(e.isOnActive));
        Assert.NotEqual(at, enemies.Select(e => e.transform.position));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Potion ---------------------------------------------------------------------

    [Fact]
    public void PotionHealsThirtyPercentOncePerCooldownAndAnEmptyItemDoesNothing()
    {
        Play.Boot(true);
        PlayerItems.Instance.AddItem(EItem.Potion, 2);
        PlayerHp hp = Play.Load("1");
        Play.Do("tap CloseQuest");
        // 90 damage takes all 30 armour and then 60 of the 120 health, leaving 60; a potion heals
        // 30% of 120, which is 36, giving 96.
        hp.TakeDmgCalculate(90, false);
        Assert.Equal(60f, hp.currHp);
        string used = Play.Do("tap Potion");
        Assert.Equal(96f, hp.currHp);
        Assert.Contains("Potion \"1\"", used);
        // A second potion tap within the cooldown heals nothing and keeps the count at 1, and
        // Shield with none owned grants no invincibility.
        Play.Do("tap Potion", "tap Shield");
        Assert.Equal(96f, hp.currHp);
        Assert.Equal(1, PlayerItems.Instance.Infos[EItem.Potion]);
        Assert.False(hp.isInvicible);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The in-level tutorial --------------------------------------------------------

    [Fact]
    public void TutorialStepsAdvanceInOrderAndTheDummysDeathCompletesIt()
    {
        // Runs the Tutorial scene step by step, with each Next showing the following hint.
        Play.Boot(false);
        SceneManager.LoadScene("Tutorial");
        Assert.Contains("HintMove", Play.Do("wait 0.5", "tap Next"));
        GameObject dummy = Play.Named("Dummy");
        Assert.False(dummy.activeSelf);
        Assert.Contains("Content: Hold the fire", Play.Do("tap Joystick", "stick 1 0", "wait 3"));
        Assert.True(dummy.activeSelf);
        Assert.Contains("HintFire", Play.Do("tap Next"));
        // The fire hint appears with the game paused at time scale 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("HintSkill", Play.Do("stick 0 0", "press Shoot", "wait 2", "tap Next"));
        Assert.Contains("HintItem", Play.Do("tap Skill", "wait 3", "tap Next", "wait 5", "tap Next"));
        // The item step has exactly one potion ready.
        Assert.Equal(1, PlayerItems.Instance.Infos[EItem.Potion]);
        Assert.Contains("HintSwap", Play.Do("tap Potion", "release Shoot", "press Shoot", "wait 3", "tap Next"));
        // The Tutorial pref stays 0 until the swapped-in weapon kills the dummy; then it becomes
        // 1, the TutorialByHp objects are gone and an end teleporter exists.
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
        Play.Do("tap ChangeWeapon", "tap Next", "release Shoot", "press Shoot", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Empty(Play.All<TutorialByHp>());
        Assert.NotNull(Object.FindObjectOfType<TelePortEndGame>());
        Assert.Empty(EngineHost.Exceptions);
    }
}
