/*
 * Exercises the save singletons, gacha, wallet, event bus, stage unlocks, kill passives, split
 * boss, monster table, reminders, store, ads and the damage-text pool against the engine host.
 * Each test begins from TestEnv.Fresh or a Play helper (Boot, Hall, Level). It then advances time
 * with EngineHost.Step or Run, or sends scripted input through Play.Do, and checks state; most
 * also check that EngineHost.Exceptions stayed empty. Persistence is proven by reading the .dat
 * files back through SaveLoad from the folder the helper returns. The Engine collection keeps
 * xUnit from running these tests in parallel, because the singletons' Instance state is shared.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using DrabeNex;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class CoreJobTests
{
    // ---- Save singletons and the gacha --------------------------------------------

    [Fact]
    public void FirstStartWritesEverySaveAndTheNextStartLoadsThem()
    {
        // The returned path is the save folder that every later file check reads from.
        string dir = Play.Boot(false);
        HostInput.Start();
        // A single start must leave one .dat file per save singleton in that folder.
        foreach (string file in new[] { "PlayerHeroes", "Choose", "PlayerWeapons", "Carry", "PlayerResources", "PlayerMissions", "PlayerStages", "PlayerItems" })
            Assert.True(File.Exists(Path.Combine(dir, file + ".dat")), file + ".dat missing");
        // The gold just written must equal the default in the Player Resources asset, so the first
        // start seeds the saves from that asset.
        int gold = SaveLoad.LoadClass<ResourceInfo>(Path.Combine(dir, "PlayerResources.dat")).Gold;
        Assert.Equal(Resources.Load<PlayerResources>("Player Resources").Info.Gold, gold);
        PlayerResources.Instance.AddGold(123);
        PlayerItems.Instance.AddItem(EItem.Potion, 2);
        PlayerWeapons.Instance.AddWeapon("Bazooka", ERare.EPIC);

        // Simulates a second launch on the same folder, in cold-start order: reset, data path,
        // scene registration, then input start.
        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(dir);
        Scenes.Register();
        HostInput.Start();
        // Everything changed before the reset must come back from disk: gold plus 123, two potions
        // and the epic Bazooka.
        Assert.Equal(gold + 123, PlayerResources.Instance.Info.Gold);
        Assert.Equal(2, PlayerItems.Instance.Infos[EItem.Potion]);
        Assert.Contains(PlayerWeapons.Instance.Infos, w => w.Name == "Bazooka" && w.Rarelity == ERare.EPIC);
        // Replace removes the "(Clone)" suffix that Unity gives instantiated copies, so only the
        // prefab name is compared.
        Assert.Equal("Glock", PlayerWeapons.Instance.WeaponCarry[0].name.Replace("(Clone)", ""));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EveryTwelfthGoldSpinIsARareGlock()
    {
        string dir = Play.Hall();
        var gacha = UnityEngine.Object.FindObjectOfType<GachaControlUI>();
        PlayerResources wallet = PlayerResources.Instance;
        var drawn = new System.Collections.Generic.List<WeaponInfo>();
        // Each drawn weapon is recorded in order, so drawn[0] is the result of the spin.
        PlayerWeapons.Instance.OnWeaponAdded += drawn.Add;
        int owned = PlayerWeapons.Instance.Infos.Count;
        gacha.StartGacha();
        // With no gold ticket, the spin is refused, and after a short wait the buy prompt appears.
        Assert.Contains("Message: Not enough ticket. Buy more.", Play.Do("wait 0.2"));

        wallet.Add(EResource.GoldTicket, 1);
        // A count of 11 makes the next spin the twelfth. The asserts expect a rare Glock, the
        // ticket spent and the counter back at 0.
        wallet.GachaGoldCount = 11;
        gacha.StartGacha();
        // 3.6 seconds of host time let the spin animation finish before its weapon is granted and
        // saved.
        Play.Do("wait 3.6");
        Assert.Equal(("Glock", ERare.RARE), (drawn[0].Name, drawn[0].Rarelity));
        Assert.Equal((0, 0), (wallet.Info.TicketGold, wallet.GachaGoldCount));
        // The file is reread to prove the drawn weapon was saved, giving one more entry than was
        // owned before.
        Assert.Equal(owned + 1, SaveLoad.LoadList<WeaponInfo>(Path.Combine(dir, "PlayerWeapons.dat")).Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Wallet ----------------------------------------------------------------------

    [Fact]
    public void WalletRefusesSpendingBelowZeroWithTheShopOfferAndCountersFollowChanges()
    {
        string dir = Play.Hall();
        Text counter = Play.Named("Gold").GetComponent<Text>();
        PlayerResources wallet = PlayerResources.Instance;
        int gold = wallet.Info.Gold;
        // The Gold text shows the wallet value from the start, before any change.
        Assert.Equal(gold.ToString(), counter.text);

        // Overspending by 1 fails, leaves gold untouched and opens a prompt. Yes on that prompt
        // leads to a screen offering BuyGold2000.
        Assert.False(wallet.Remove(EResource.Gold, gold + 1));
        Assert.Contains("Message: Not enough money. Buy more?", Play.Do("wait 0.2"));
        Assert.Equal(gold, wallet.Info.Gold);
        Assert.Contains("BuyGold2000", Play.Do("tap Yes"));
        // Fails because no gold ticket is held at this point.
        Assert.False(wallet.Remove(EResource.GoldTicket));

        // Spending exactly the whole balance succeeds, since the floor is zero.
        Assert.True(wallet.Remove(EResource.Gold, gold));
        Assert.Equal("0", counter.text);
        // Add updates the counter at once and writes the new balance, which the reread of
        // PlayerResources.dat shows.
        wallet.Add(EResource.Gold, 250);
        Assert.Equal("250", counter.text);
        Assert.Equal(250, SaveLoad.LoadClass<ResourceInfo>(Path.Combine(dir, "PlayerResources.dat")).Gold);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The event bus ---------------------------------------------------------------

    [Fact]
    public void EventBusReachesEveryLiveListenerWithThePayloadAndSkipsDestroyedOnes()
    {
        TestEnv.Fresh();
        var game = new GameObject("GamePlayManager").AddComponent<GamePlayManager>();
        // The hud is built inactive, so each counter gets its Text before it activates. SetActive
        // followed by one Step lets their startup code run.
        GameObject hud = TestEnv.Inactive("Hud");
        var counters = new AutoUpdateGoldAquire[3];
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i] = Scenes.Text(hud.transform, "Gold " + i).gameObject.AddComponent<AutoUpdateGoldAquire>();
            counters[i].resourceAquireTxt = counters[i].GetComponent<Text>();
        }
        hud.SetActive(true);
        EngineHost.Step();
        var got = new System.Collections.Generic.List<object>();
        // Every counter also registers a listener that records the payload it receives.
        foreach (var counter in counters)
            counter.registerListener(EventID.ON_ENEMY_DIE, (sender, param) => got.Add(param));
        // Destroy takes effect at the next Step, so the third counter is gone before anything is
        // posted.
        UnityEngine.Object.Destroy(counters[2].gameObject);
        EngineHost.Step();

        // Expected result: the two live counters show 15, and the destroyed one keeps "0" and
        // never fires, so got holds exactly two copies of the payload.
        game.CollectGold(15);
        game.postEvent(EventID.ON_ENEMY_DIE, new Vector3(1, 2, 0));
        Assert.Equal("15", counters[0].resourceAquireTxt.text);
        Assert.Equal("15", counters[1].resourceAquireTxt.text);
        Assert.Equal("0", counters[2].resourceAquireTxt.text);
        Assert.Equal(new object[] { new Vector3(1, 2, 0), new Vector3(1, 2, 0) }, got);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Zones, kills, the split boss, tables and reminders -----------------------------------

    [Fact]
    public void ZoneTwoOpensOnceZoneOnesLastLevelHasItsFirstStar()
    {
        TestEnv.Fresh();
        PlayerStages stages = PlayerStages.Instance;
        stages.CurrentZone = 0;
        stages.CurrentLevel = 4;
        Assert.True(stages.IsZoneUnlock(0));
        // Mission 1 alone leaves zone 1 locked. Only after mission 0 does zone 1 open; zone 2
        // stays shut, and zone 0 totals two stars.
        stages.CompleteMission(1);
        Assert.False(stages.IsZoneUnlock(1));
        stages.CompleteMission(0);
        Assert.True(stages.IsZoneUnlock(1));
        Assert.False(stages.IsZoneUnlock(2));
        Assert.Equal(2, stages.ZoneInfos[0].TotalStar);
    }

    // An enemy body that dies the way EnemyHP does, dropping gold and exp through Preload.
    private static EnemyHP Enemy(Vector3 position)
    {
        // Built inactive so that isNotSpawnCorpse is already true when EnemyHP activates, which
        // means the death leaves no corpse.
        GameObject go = TestEnv.Inactive("Enemy");
        go.transform.position = position;
        go.AddComponent<EnemyInfo>();
        go.AddComponent<EnemyHP>().isNotSpawnCorpse = true;
        go.SetActive(true);
        return go.GetComponent<EnemyHP>();
    }

    private static Preload Drops()
    {
        var preload = new GameObject("Preload").AddComponent<Preload>();
        // Gold and exp both use a bare GoldDrop prefab, so a death has something to drop without
        // any real assets.
        preload.goldObj = Scenes.Prefab("Gold", typeof(GoldDrop));
        preload.expObj = Scenes.Prefab("Exp", typeof(GoldDrop));
        return preload;
    }

    [Fact]
    public void SpawnOnKillSpawnsItsObjectWhereTheEnemyDiedWhileItsWeaponIsHeld()
    {
        TestEnv.Fresh();
        Drops();
        GameObject blast = Scenes.Prefab("Blast", typeof(BaseDealDmg));
        // Registers Blast under the resource path the passive instantiates from on a kill.
        Scenes.RegisterPrefab("Prefabs/Passives/Explosion", blast);
        var owner = new GameObject("Player").AddComponent<PlayerAttack>();
        owner.enabled = false; // only its damage is read; its Update needs the whole player
        // With owner damage 10 and amount 100, the spawned object is expected to carry dmg 15 and
        // the owner as its source.
        owner.originalDmg = 10;
        var passive = UnityEngine.Object.Instantiate(Resources.Load<SpawnOnKill>("Passives/Epic/Corpse Blast"));
        passive.amount = 100;
        passive.SetOwner(owner);
        // Apply followed by OnSwitchTo arms the passive as though its weapon were held;
        // OnSwitchOut later disarms it.
        passive.Apply();
        passive.OnSwitchTo();

        Enemy(new Vector3(3, 4, 0)).Death();
        var spawned = UnityEngine.Object.FindObjectOfType<BaseDealDmg>();
        Assert.NotNull(spawned);
        Assert.Equal(new Vector3(3, 4, 0), spawned.transform.position);
        Assert.Equal(15, spawned.dmg);
        Assert.Same(owner.gameObject, spawned.source);

        // The first blast is destroyed so that, after the next Step, any BaseDealDmg found could
        // only come from the second kill.
        UnityEngine.Object.Destroy(spawned.gameObject);
        passive.OnSwitchOut();
        Enemy(new Vector3(-3, 0, 0)).Death();
        EngineHost.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<BaseDealDmg>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SplitBossComesBackAsOneWhenItsPartsDie()
    {
        TestEnv.Fresh();
        Drops();
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BaseHp>();
        var state = ScriptableObject.CreateInstance<BaseState>();
        var split = ScriptableObject.CreateInstance<SplitSkill>();
        // The 1-second animation matters later: the 1.1-second run outlasts it and clears
        // isOnSkill.
        split.range = 100f;
        split.durationOfAnimation = 1f;
        GameObject bossPrefab = Scenes.Prefab("Boss", typeof(BaseMove), typeof(BossAtk), typeof(EnemyHP), typeof(EnemyInfo), typeof(EnemyAI), typeof(AttachSkill));
        bossPrefab.GetComponent<EnemyAI>().chaseState = bossPrefab.GetComponent<EnemyAI>().patrolState = state;
        bossPrefab.GetComponent<AttachSkill>().listSkill.Add(split);
        GameObject part = Scenes.Prefab("Part", typeof(EnemyInfo), typeof(EnemyHP), typeof(SplitEnemyAI));
        part.GetComponent<EnemyHP>().isNotSpawnCorpse = true;
        part.GetComponent<SplitEnemyAI>().chaseState = part.GetComponent<SplitEnemyAI>().patrolState = state;
        var manager = new GameObject("SplitSkillManager").AddComponent<SplitSkillManager>();
        // Two parts and two spawn points. After 0.1 s the original boss must be destroyed and both
        // parts listed in splitedEnemies.
        manager.numberOfSplit = 2;
        manager.bossPrefab = bossPrefab;
        manager.enemySplitedPrefab = part;
        manager.allSpawnPos = new[] { new GameObject("A").transform, new GameObject("B").transform };
        GameObject boss = UnityEngine.Object.Instantiate(bossPrefab);
        boss.GetComponent<EnemyAI>().currTarget = player;
        AttachSkill skills = boss.GetComponent<AttachSkill>();

        EngineHost.Run(0.1f);
        // Uses Unity's overloaded ==, which is true for a destroyed object; Assert.Null only
        // checks for a null reference.
        Assert.True(boss == null);
        GameObject[] parts = manager.splitedEnemies.ToArray();
        Assert.Equal(2, parts.Length);
        // Killing every part brings back a single boss at once. Its split skill stays marked on
        // until the animation time has passed.
        foreach (GameObject p in parts)
            p.GetComponent<EnemyHP>().Death();
        BossAtk back = UnityEngine.Object.FindObjectOfType<BossAtk>();
        Assert.NotNull(back);
        Assert.True(skills.listSkill[0].isOnSkill);
        EngineHost.Run(1.1f);
        Assert.False(skills.listSkill[0].isOnSkill);
        Assert.True(back.canAttack);
        Assert.All(parts, p => Assert.True(p == null));
        // Exactly one BossAtk object remains, so the boss is not duplicated when it returns.
        Assert.Single(EngineHost.AllGameObjects(), g => g.GetComponent<BossAtk>() != null);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Monster table ----------------------------------------------------------------

    [Fact]
    public void MonsterTableFillsEachEnemyPrefabFromItsRow()
    {
        TestEnv.Fresh();
        var prefabs = new GameObject[4];
        for (int i = 0; i < prefabs.Length; i++)
            prefabs[i] = Scenes.Prefab("Enemy " + i, typeof(BaseMove), typeof(EnemyHP), typeof(BossAtk), typeof(EnemyInfo));
        var preload = new GameObject("Preload").AddComponent<Preload>();
        preload.enemyPrefab = prefabs;
        preload.monsterData = Scenes.Table("Monsters.csv");
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses commas as decimal marks. The loader must still read the CSV's dot decimals,
        // so the culture is changed only around LoadMonsterData and restored in finally, even if
        // the load throws.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a phone whose decimals are commas
        try { preload.LoadMonsterData(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

        // Expected values are parsed from the same text with the invariant culture. The header is
        // skipped, and Trim removes any carriage return a Windows line end leaves.
        string[] rows = preload.monsterData.text.Split('\n').Select(r => r.Trim()).Skip(1).ToArray();
        for (int i = 0; i < prefabs.Length; i++)
        {
            // Column 1 is set to 0 instead of being parsed, and it is never compared.
            float[] v = rows[i].Split(',').Select((c, k) => k == 1 ? 0f : float.Parse(c, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            var atk = prefabs[i].GetComponent<BaseAtk>();
            var info = prefabs[i].GetComponent<EnemyInfo>();
            // Checked column map: 3 max hp, 7 speed, 5 damage, 8 attack rate, 2 range, 4 hp per
            // level. Then 9 drop id, 10 drop rate, 13/14 gold, 11/12 exp and 6 damage per level,
            // with id equal to the row index.
            Assert.Equal(new[] { v[3], v[7], v[5], v[8], v[2], v[4] },
                new[] { prefabs[i].GetComponent<BaseHp>().maxHp, prefabs[i].GetComponent<BaseMove>().originalSpeed, atk.originalDmg, atk.originalAtkRate, atk.atkRange, info.hpPerLevel });
            Assert.Equal(new[] { i, (int)v[9], (int)v[10], (int)v[13], (int)v[14], (int)v[11], (int)v[12], (int)v[6] },
                new[] { info.id, info.dropId, info.dropRate, info.goldGain, info.goldPerLevel, info.expGain, info.expPerLevel, info.dmgPerlevel });
        }
    }

    // ---- Notifications ----------------------------------------------------------------

    [Fact]
    public void HallSchedulesThreeDaysOfRemindersAndTheHourlyGiftWithoutStackingOnReturn()
    {
        Play.Hall();
        var gift = UnityEngine.Object.FindObjectOfType<HourlyGiftManager>();
        // Loading the Hall a second time must not stack reminders.
        SceneManager.LoadScene("Hall");
        EngineHost.Run(0.5f);

        // Seven pending means three days each of two daily texts, plus one hourly-gift reminder.
        Assert.Equal(7, NotificationManager.Pending.Count);
        Assert.All(NotificationManager.Pending, n => Assert.Equal("Shooter", n.Title));
        // Gives, in seconds, how far the i-th notification whose message starts with text falls
        // from due, reading each Delay as relative to now.
        double Off(string text, int i, DateTime due) =>
            (DateTime.Now + NotificationManager.Pending.Where(n => n.Message.StartsWith(text)).ElementAt(i).Delay - due).TotalSeconds;
        foreach (var (hour, text) in new[] { (9, "Daily reward"), (11, "Com'on") })
        {
            // A 9 or 11 o'clock reminder first fires today if that hour is still ahead, otherwise
            // tomorrow. For example, at 10:00 the 9 o'clock one starts tomorrow while the 11
            // o'clock one fires today; both then repeat on the next two days.
            DateTime first = DateTime.Today.AddDays(DateTime.Now.Hour < hour ? 0 : 1).AddHours(hour);
            for (int day = 0; day < 3; day++)
                Assert.InRange(Off(text, day, first.AddDays(day)), -5, 5);
        }
        // The "Log in" reminder must fall on the hourly gift's ClaimTime, within the same ±5 s
        // allowance for time spent during the run.
        Assert.InRange(Off("Log in", 0, gift.ClaimTime), -5, 5);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Store, ads, pool ------------------------------------------------------------

    [Fact]
    public void GoldPackIsDeclinedByTheStoreUntilPaidThenGrantedAndSaved()
    {
        string dir = Play.Hall();
        int gold = PlayerResources.Instance.Info.Gold;
        // Without payment the store declines, and gold is unchanged.
        Play.Do("tap AddGold", "tap BuyGold2000");
        Assert.Equal(gold, PlayerResources.Instance.Info.Gold);

        // Only the next purchase is paid: the third tap grants nothing, so one payment yields
        // exactly one 2000 grant.
        FakeStore.PayNextPurchase();
        string shown = Play.Do("tap BuyGold2000");
        Assert.Equal(gold + 2000, PlayerResources.Instance.Info.Gold);
        // The grant is written to PlayerResources.dat immediately.
        Assert.Equal(gold + 2000, SaveLoad.LoadClass<ResourceInfo>(Path.Combine(dir, "PlayerResources.dat")).Gold);
        Assert.Contains("Gold x2000", shown);
        Play.Do("tap BuyGold2000");
        Assert.Equal(gold + 2000, PlayerResources.Instance.Info.Gold);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AWatchedAdRevivesThePlayerFromDeath()
    {
        PlayerHp hp = Play.Level("1");
        // A loaded rewarded ad is needed for the revive offer to appear.
        AdNetwork.RewardedAdNetwork.LoadForTest(true);
        // 100000 damage kills the player outright and starts the revive countdown.
        hp.TakeDmgCalculate(100000, false);
        Assert.Contains("CountDown: ", Play.Do("wait 3"));
        Assert.True(PanelEndGame.instance.allPanel[2].activeSelf);
        Play.Do("tap Yes", "wait 3");
        // The revive gives back half of max hp, makes the player invincible, resumes time at scale
        // 1 and closes every end panel.
        Assert.Equal(hp.maxHp / 2, hp.currHp);
        Assert.True(hp.isInvicible);
        Assert.Equal(1f, Time.timeScale);
        Assert.All(PanelEndGame.instance.allPanel, p => Assert.False(p.activeSelf));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FloatingDamageTextIsTakenFromItsPoolAndGoesBackAfterItsClip()
    {
        Play.Level("1");
        var at = new Vector3(40, 40, 0);
        DisplayDamageManager.instance.Display(35, true, ECharacter.ENEMY, at);
        // Single also proves that only one pooled text is active at that spot.
        DisplayFloatingDmg shown = Play.All<DisplayFloatingDmg>().Single(d => d.gameObject.activeSelf && d.transform.position == at);
        Assert.Equal("-35!", shown.txt.text);
        // Display(35, true, …) gives "-35!" at scale 1.2, while the later Display(7, false, …)
        // gives "-7" at scale 1.
        Assert.Equal(Vector3.one * 1.2f, shown.transform.localScale);
        EngineHost.Run(1f);
        // After its 1-second clip, the text deactivates, which returns it to the pool.
        Assert.False(shown.gameObject.activeSelf);

        DisplayDamageManager.instance.Display(7, false, ECharacter.PLAYER, at);
        // The next Display takes the same object back out, reset to plain text and unit scale.
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal("-7", shown.txt.text);
        Assert.Equal(Vector3.one, shown.transform.localScale);
        Assert.Empty(EngineHost.Exceptions);
    }
}
