using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using DrabeNex;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class CoreJobTests
{
    // ---- Issue 6: save singletons and the gacha --------------------------------------------

    [Fact]
    public void FirstStartWritesEverySaveAndTheNextStartLoadsThem()
    {
        string dir = TestEnv.Fresh();
        Scenes.Register();
        HostInput.Start();
        foreach (string file in new[] { "PlayerHeroes", "Choose", "PlayerWeapons", "Carry", "PlayerResources", "PlayerMissions", "PlayerStages", "PlayerItems" })
            Assert.True(File.Exists(Path.Combine(dir, file + ".dat")), file + ".dat missing");
        int gold = PlayerResources.Instance.Info.Gold;
        PlayerResources.Instance.AddGold(123);
        PlayerItems.Instance.AddItem(EItem.Potion, 2);
        PlayerWeapons.Instance.AddWeapon("Bazooka", ERare.EPIC);

        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(dir);
        Scenes.Register();
        HostInput.Start();
        Assert.Equal(gold + 123, PlayerResources.Instance.Info.Gold);
        Assert.Equal(2, PlayerItems.Instance.Infos[EItem.Potion]);
        Assert.Contains(PlayerWeapons.Instance.Infos, w => w.Name == "Bazooka" && w.Rarelity == ERare.EPIC);
        Assert.Equal("Glock", PlayerWeapons.Instance.WeaponCarry[0].name.Replace("(Clone)", ""));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Job 4: wallet ----------------------------------------------------------------------

    [Fact]
    public void WalletRefusesSpendingBelowZeroAndCountersFollowChanges()
    {
        string dir = TestEnv.Fresh();
        GameObject ui = TestEnv.Inactive("Canvas");
        var popup = Scenes.Panel(ui.transform, "Popup").AddComponent<PopupMessages>();
        Text message = Scenes.Text(popup.transform, "Message");
        Scenes.Set(popup, "_messages", message);
        Scenes.Set(popup, "_btnYes", Scenes.Button(popup.transform, "Yes"));
        Scenes.Set(popup, "_btnNo", Scenes.Button(popup.transform, "No"));
        Text counter = Scenes.Text(ui.transform, "Gold");
        Scenes.Set(counter.gameObject.AddComponent<ResourceUI>(), "_type", EResource.Gold);
        ui.SetActive(true);
        PlayerResources wallet = PlayerResources.Instance;
        int gold = wallet.Info.Gold;
        Assert.Equal(gold.ToString(), counter.text);

        Assert.False(wallet.Remove(EResource.Gold, gold + 1));
        EngineHost.Run(0.2f);
        Assert.Equal("Not enough money. Buy more?", message.text);
        Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(gold, wallet.Info.Gold);
        Assert.False(wallet.Remove(EResource.GoldTicket));

        Assert.True(wallet.Remove(EResource.Gold, gold));
        Assert.Equal("0", counter.text);
        wallet.Add(EResource.Gold, 250);
        Assert.Equal("250", counter.text);
        Assert.Equal(250, SaveLoad.LoadClass<ResourceInfo>(Path.Combine(dir, "PlayerResources.dat")).Gold);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Issue 4: the event bus ---------------------------------------------------------------

    [Fact]
    public void EventBusReachesEveryLiveListenerWithThePayloadAndSkipsDestroyedOnes()
    {
        TestEnv.Fresh();
        var game = new GameObject("GamePlayManager").AddComponent<GamePlayManager>();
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
        foreach (var counter in counters)
            counter.registerListener(EventID.ON_ENEMY_DIE, (sender, param) => got.Add(param));
        UnityEngine.Object.Destroy(counters[2].gameObject);
        EngineHost.Step();

        game.CollectGold(15);
        game.postEvent(EventID.ON_ENEMY_DIE, new Vector3(1, 2, 0));
        Assert.Equal("15", counters[0].resourceAquireTxt.text);
        Assert.Equal("15", counters[1].resourceAquireTxt.text);
        Assert.Equal("0", counters[2].resourceAquireTxt.text);
        Assert.Equal(new object[] { new Vector3(1, 2, 0), new Vector3(1, 2, 0) }, got);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Issue 9: slips on job paths ----------------------------------------------------------

    [Fact]
    public void ZoneTwoOpensOnceZoneOnesLastLevelHasItsFirstStar()
    {
        TestEnv.Fresh();
        PlayerStages stages = PlayerStages.Instance;
        stages.CurrentZone = 0;
        stages.CurrentLevel = 4;
        Assert.True(stages.IsZoneUnlock(0));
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
        Scenes.RegisterPrefab("Prefabs/Passives/Explosion", blast);
        var owner = new GameObject("Player").AddComponent<PlayerAttack>();
        owner.enabled = false; // only its damage is read; its Update needs the whole player
        owner.originalDmg = 10;
        var passive = UnityEngine.Object.Instantiate(Resources.Load<SpawnOnKill>("Passives/Epic/Corpse Blast"));
        passive.amount = 100;
        passive.SetOwner(owner);
        passive.Apply();
        passive.OnSwitchTo();

        Enemy(new Vector3(3, 4, 0)).Death();
        var spawned = UnityEngine.Object.FindObjectOfType<BaseDealDmg>();
        Assert.NotNull(spawned);
        Assert.Equal(new Vector3(3, 4, 0), spawned.transform.position);
        Assert.Equal(15, spawned.dmg);
        Assert.Same(owner.gameObject, spawned.source);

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
        split.range = 100f;
        split.durationOfAnimation = 1f;
        GameObject bossPrefab = Scenes.Prefab("Boss", typeof(BaseMove), typeof(BossAtk), typeof(EnemyAI), typeof(AttachSkill));
        bossPrefab.GetComponent<EnemyAI>().chaseState = bossPrefab.GetComponent<EnemyAI>().patrolState = state;
        bossPrefab.GetComponent<AttachSkill>().listSkill.Add(split);
        GameObject part = Scenes.Prefab("Part", typeof(EnemyInfo), typeof(EnemyHP), typeof(SplitEnemyAI));
        part.GetComponent<EnemyHP>().isNotSpawnCorpse = true;
        part.GetComponent<SplitEnemyAI>().chaseState = part.GetComponent<SplitEnemyAI>().patrolState = state;
        var manager = new GameObject("SplitSkillManager").AddComponent<SplitSkillManager>();
        manager.numberOfSplit = 2;
        manager.bossPrefab = bossPrefab;
        manager.enemySplitedPrefab = part;
        manager.allSpawnPos = new[] { new GameObject("A").transform, new GameObject("B").transform };
        GameObject boss = UnityEngine.Object.Instantiate(bossPrefab);
        boss.GetComponent<EnemyAI>().currTarget = player;
        AttachSkill skills = boss.GetComponent<AttachSkill>();

        EngineHost.Run(0.1f);
        Assert.True(boss == null);
        GameObject[] parts = manager.splitedEnemies.ToArray();
        Assert.Equal(2, parts.Length);
        foreach (GameObject p in parts)
            p.GetComponent<EnemyHP>().Death();
        BossAtk back = UnityEngine.Object.FindObjectOfType<BossAtk>();
        Assert.NotNull(back);
        Assert.True(skills.listSkill[0].isOnSkill);
        EngineHost.Run(1.1f);
        Assert.False(skills.listSkill[0].isOnSkill);
        Assert.True(back.canAttack);
        Assert.All(parts, p => Assert.True(p == null));
        Assert.Single(EngineHost.AllGameObjects(), g => g.GetComponent<BossAtk>() != null);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Job 58: monster table ----------------------------------------------------------------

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
        preload.LoadMonsterData();

        string[] rows = preload.monsterData.text.Split('\n').Select(r => r.Trim()).Skip(1).ToArray();
        for (int i = 0; i < prefabs.Length; i++)
        {
            float[] v = rows[i].Split(',').Select((c, k) => k == 1 ? 0f : float.Parse(c, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            var atk = prefabs[i].GetComponent<BaseAtk>();
            var info = prefabs[i].GetComponent<EnemyInfo>();
            Assert.Equal(new[] { v[3], v[7], v[5], v[8], v[2], v[4] },
                new[] { prefabs[i].GetComponent<BaseHp>().maxHp, prefabs[i].GetComponent<BaseMove>().originalSpeed, atk.originalDmg, atk.originalAtkRate, atk.atkRange, info.hpPerLevel });
            Assert.Equal(new[] { i, (int)v[9], (int)v[10], (int)v[13], (int)v[14], (int)v[11], (int)v[12], (int)v[6] },
                new[] { info.id, info.dropId, info.dropRate, info.goldGain, info.goldPerLevel, info.expGain, info.expPerLevel, info.dmgPerlevel });
        }
    }

    // ---- Job 30: notifications ----------------------------------------------------------------

    [Fact]
    public void NotificationsRemindForThreeDaysAndAtTheHourlyGiftWithoutStacking()
    {
        TestEnv.Fresh();
        GameObject hall = TestEnv.Inactive("Hall");
        var gift = hall.AddComponent<HourlyGiftManager>();
        Scenes.Set(gift, "_highlight", Scenes.Obj("Highlight", hall.transform));
        Scenes.Set(gift, "_countdown", Scenes.Text(hall.transform, "Countdown"));
        hall.SetActive(true);
        for (int start = 0; start < 2; start++)
        {
            Scenes.Obj("Notification", null, typeof(Notification));
            EngineHost.Step();
        }

        Assert.Equal(7, NotificationManager.Pending.Count);
        Assert.All(NotificationManager.Pending, n => Assert.Equal("Shooter", n.Title));
        double Off(string text, int i, DateTime due) =>
            (DateTime.Now + NotificationManager.Pending.Where(n => n.Message.StartsWith(text)).ElementAt(i).Delay - due).TotalSeconds;
        foreach (var (hour, text) in new[] { (9, "Daily reward"), (11, "Com'on") })
        {
            DateTime first = DateTime.Today.AddDays(DateTime.Now.Hour < hour ? 0 : 1).AddHours(hour);
            for (int day = 0; day < 3; day++)
                Assert.InRange(Off(text, day, first.AddDays(day)), -5, 5);
        }
        Assert.InRange(Off("Log in", 0, gift.ClaimTime), -5, 5);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Issue 7: store, ads, pool ------------------------------------------------------------

    [Fact]
    public void FloatingDamageTextIsTakenFromItsPoolAndGoesBack()
    {
        TestEnv.Fresh();
        GameObject text = Scenes.Prefab("Floating Text", typeof(TextMesh), typeof(DisplayFloatingDmg));
        text.GetComponent<DisplayFloatingDmg>().txt = text.GetComponent<TextMesh>();
        GameObject level = TestEnv.Inactive("Level");
        level.AddComponent<EasyObjectPool>().poolInfo = new[] { new PoolInfo { poolName = "DisplayDmg", prefab = text, poolSize = 1, fixedSize = true } };
        var display = level.AddComponent<DisplayDamageManager>();
        level.SetActive(true);

        display.Display(35, true, ECharacter.ENEMY, new Vector3(2, 3, 0));
        var shown = UnityEngine.Object.FindObjectOfType<DisplayFloatingDmg>();
        Assert.Equal("-35!", shown.txt.text);
        Assert.Equal(new Vector3(2, 3, 0), shown.transform.position);
        Assert.Equal(Vector3.one * 1.2f, shown.transform.localScale);
        display.DisplayHeal(10, Vector3.zero);
        Assert.Equal("-35!", shown.txt.text);

        shown.Undisplay();
        Assert.False(shown.gameObject.activeSelf);
        display.Display(7, false, ECharacter.PLAYER, Vector3.zero);
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal("-7", shown.txt.text);
        Assert.Equal(Vector3.one, shown.transform.localScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GoldPackIsDeclinedByTheStoreUntilPaidThenGrantedAndSaved()
    {
        string dir = TestEnv.Fresh();
        new GameObject("Shop", typeof(ShopControlUI), typeof(IAPManager));
        GameObject ui = TestEnv.Inactive("Canvas");
        GameObject gifts = TestEnv.Inactive("Gifts");
        var reward = Scenes.Panel(ui.transform, "RewardPopup").AddComponent<ResourceRewardUI>();
        Scenes.Set(reward, "_hourlyGift", gifts.AddComponent<HourlyGiftManager>());
        Scenes.Set(reward, "_dailyGift", gifts.AddComponent<DailyGiftManager>());
        Scenes.Set(reward, "_levelChest", gifts.AddComponent<LevelPickerUI>());
        Scenes.Set(reward, "_recieve", Scenes.Button(reward.transform, "Receive"));
        foreach (string field in new[] { "_name", "_desc" })
            Scenes.Set(reward, field, Scenes.Text(reward.transform, field));
        Scenes.Set(reward, "_icon", Scenes.Image(reward.transform, "Icon"));
        var pack = ui.AddComponent<BuyGoldUI>();
        Button buy = Scenes.Button(ui.transform, "BuyGold");
        Scenes.Set(pack, "_buyButton", buy);
        Scenes.Set(pack, "_amountText", Scenes.Text(buy.transform, "Amount"));
        Scenes.Set(pack, "_amount", 2000);
        ui.SetActive(true);
        EngineHost.Step();
        int gold = PlayerResources.Instance.Info.Gold;

        buy.onClick.Invoke();
        Assert.Equal(gold, PlayerResources.Instance.Info.Gold);
        FakeStore.PayNextPurchase();
        buy.onClick.Invoke();
        Assert.Equal(gold + 2000, PlayerResources.Instance.Info.Gold);
        Assert.Equal(gold + 2000, SaveLoad.LoadClass<ResourceInfo>(Path.Combine(dir, "PlayerResources.dat")).Gold);
        EngineHost.Run(0.2f);
        Assert.Equal("Gold x2000", Scenes.Get<Text>(reward, "_desc").text);
        Assert.Equal(1f, reward.GetComponent<CanvasGroup>().alpha);
        buy.onClick.Invoke();
        Assert.Equal(gold + 2000, PlayerResources.Instance.Info.Gold);
        Assert.Empty(EngineHost.Exceptions);
    }
}
