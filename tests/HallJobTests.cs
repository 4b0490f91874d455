/*
 * Plays the Hall's jobs end to end by sending typed input lines and reading the screen text that
 * comes back. The jobs are walking to objects, first-visit dialogues, level choice, star chests,
 * heroes, weapons, gacha, fusion, shop, bundles, gifts, daily missions and sound. Play.Hall starts
 * each test on a fresh Hall and may take a setup callback that is given a save directory; it
 * returns that directory so tests can read the saved files directly. Assertions compare the
 * wallet, the managers' in-memory lists and the files on disk, and every test ends by requiring no
 * engine exceptions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Hall's jobs, played through the host's typed lines on the Hall the host builds.</summary>
[Collection("Engine")]
public class HallJobTests
{
    /// <summary>
    /// Shorthand for Play.Do, which runs the lines in order and returns the text the assertions
    /// search.
    /// </summary>
    private static string Do(params string[] lines) => Play.Do(lines);

    /// <summary>
    /// Goes straight to HostInput.Do so the raw reply can be checked; a line naming a button that
    /// cannot be tapped right now answers with text starting "no button".
    /// </summary>
    private static void Refused(string line) => Assert.StartsWith("no button", HostInput.Do(line));

    /// <summary>
    /// Evaluated afresh on every access; the tests copy its fields into ints before acting and
    /// compare against those copies afterwards.
    /// </summary>
    private static ResourceInfo Wallet => PlayerResources.Instance.Info;

    // ---- Walk and interact ------------------------------------------------------------------

    [Fact]
    public void WalkingUpToAnObjectOffersInteractWhichOpensItsPanelAndALockedZoneHasNoTeleporter()
    {
        Play.Hall();
        // Walking to (-1, -0.5) puts the player next to the mission board, so its highlight and an
        // Interact button appear and Shoot is not offered.
        string shown = Do("walk -1 -0.5");
        Assert.Contains("MissionBoardHighlight", shown);
        Assert.Contains("Interact \"Interact\"", shown);
        Assert.DoesNotContain("Shoot (hold)", shown);
        Assert.Contains("[DailyMissionPanel]", Do("tap Interact"));

        shown = Do("tap MissionBack", "walk 1 0.5");
        Assert.DoesNotContain("[DailyMissionPanel]", shown);
        Assert.Contains("Shoot (hold)", shown);
        // The object below the start point answers with a welcome message box, which Yes dismisses
        // before the next walk.
        Assert.Contains("Message: Welcome to the Hall!", Do("walk 0 -1", "tap Interact"));

        // Walking north toward the locked zone offers nothing to interact with, and its teleporter
        // stays inactive in the hierarchy.
        shown = Do("tap Yes", "walk 0 1", "walk 0.5 1");
        Assert.DoesNotContain("Interact", shown);
        Assert.False(EngineHost.AllGameObjects().Single(g => g.name == "Teleporter2").activeInHierarchy);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- A panel's first-visit dialogue runs to its end callback ---------------------------

    [Fact]
    public void FirstVisitDialogueGoesLineByLineAndItsEndShowsTheTutorial()
    {
        Play.Hall();
        // The first interaction with the hero stand opens the panel on its first dialogue line,
        // with no tutorial yet.
        string shown = Do("walk -1 0", "tap Interact");
        Assert.Contains("[HeroPanel]", shown);
        Assert.Contains("Content: Here you can choose and upgrade heroes.", shown);
        Assert.DoesNotContain("HeroTutorial", shown);
        Assert.Contains("Content: Your first upgrade is free!", Do("tap Next"));

        // The last Next ends the dialogue, and its end callback shows the hero tutorial pointing
        // at UpgradeHero, whose cost reads 0. After that, Next can no longer be tapped.
        shown = Do("tap Next");
        Assert.DoesNotContain("Content:", shown);
        Assert.Contains("HeroTutorial: Tap UpgradeHero", shown);
        Assert.Contains("UpgradeHero \"0\"", shown);
        Refused("tap Next");
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Pick a level and play it -------------------------------------

    [Fact]
    public void MapPlaysAnOpenLevelButNotALockedOne()
    {
        // Completing mission 0 in setup unlocks level 2 only, so level 3 stays locked.
        Play.Hall(_ => PlayerStages.Instance.CompleteMission(0));
        string shown = Do("walk 0 1", "tap Interact");
        Assert.Contains("Level2 \"Level 2 selected next\"", shown);
        Assert.Contains("Level3 \"Level 3 locked\"", shown);
        // Tapping a locked level shows no Play button, and CarryWeapon1 answers with the unlock
        // requirement instead.
        Assert.DoesNotContain("Play \"Play\"", Do("tap Level3"));
        Assert.Contains("Complete previous tutorial and map 1-2", Do("tap CarryWeapon1"));

        Assert.Contains("Play \"Play\"", Do("tap Yes", "tap Level2"));
        // Play passes through the Loading scene before scene "2" becomes active; the wait is split
        // in two so both stages can be checked.
        Do("tap Play", "wait 3");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Do("wait 3");
        Assert.Equal("2", SceneManager.GetActiveScene().name);
        // Zone and level are zero-based, so level 2 of the first zone is (0, 1).
        Assert.Equal((0, 1), (PlayerStages.Instance.CurrentZone, PlayerStages.Instance.CurrentLevel));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Zone star chests --------------------------------------------------------------

    [Fact]
    public void ZoneChestOpensOnceItsStarsAreEarned()
    {
        // Three completed missions give 3 of the zone's 15 stars, which is enough for the first
        // chest only.
        string dir = Play.Hall(_ =>
        {
            for (int mission = 0; mission < 3; mission++)
                PlayerStages.Instance.CompleteMission(mission);
        });
        string shown = Do("walk 0 1", "tap Interact");
        Assert.Contains("Stars: 3/15", shown);
        int gold = Wallet.Gold;

        shown = Do("tap Chest1");
        Assert.Equal(gold + 500, Wallet.Gold);
        Assert.Contains("RewardDesc: Gold x500", shown);
        // A second tap on the opened Chest1 and a tap on the still-locked Chest2 add no gold.
        Do("tap ReceiveReward", "tap Chest1", "tap Chest2");
        Assert.Equal(gold + 500, Wallet.Gold);
        // Only the first chest is recorded as opened in the saved zone list.
        bool[] opened = SaveLoad.LoadList<ZoneInfo>(Path.Combine(dir, "PlayerStages.dat"))[0].ChestOpened;
        Assert.Equal(new[] { true, false, false, false, false }, opened);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Buy, choose and upgrade a hero ------------------------------------------------

    [Fact]
    public void GoldHeroIsBoughtWhenAffordableThenChosenAndUpgradedForExp()
    {
        string dir = Play.Hall();
        // Two Nexts step through the first-visit dialogue so the panel's own buttons can be
        // tapped.
        Do("walk -1 0", "tap Interact", "tap Next", "tap Next");
        int gold = Wallet.Gold, exp = Wallet.Exp;
        // Cabbage costs more than the gold on hand, so the purchase is refused with a prompt and
        // nothing is spent or owned.
        Assert.Contains("Message: Not enough money. Buy more?", Do("tap HeroCabbage", "tap BuyHero"));
        Assert.Equal(gold, Wallet.Gold);
        Assert.False(PlayerHeroes.Instance.IsBoughtHero("Cabbage"));

        // Broccoli costs 3000 gold; once bought it is saved as hero index 1, and choosing it
        // writes 1 to Choose.dat.
        Do("tap No", "tap HeroBroccoli", "tap BuyHero", "tap ChooseHero");
        Assert.Equal(gold - 3000, Wallet.Gold);
        Assert.Equal("Broccoli", SaveLoad.LoadList<HeroInfo>(Path.Combine(dir, "PlayerHeroes.dat"))[1].Name);
        Assert.Equal(1, SaveLoad.LoadInt(Path.Combine(dir, "Choose.dat")));

        // The first upgrade is free, so exp is unchanged at level 1; the second upgrade costs 150
        // exp.
        Do("tap UpgradeHero");
        Assert.Equal((1, exp), (PlayerHeroes.Instance.Infos[1].Level, Wallet.Exp));
        Do("tap UpgradeHero");
        Assert.Equal((2, exp - 150), (PlayerHeroes.Instance.Infos[1].Level, Wallet.Exp));
        // Leaves exactly 100 exp, too little for the next upgrade, so the tap is refused and both
        // level and exp stay as they were.
        PlayerResources.Instance.Remove(EResource.Exp, Wallet.Exp - 100);
        Assert.Contains("Message: Not enough exp.", Do("tap UpgradeHero"));
        Assert.Equal((2, 100), (PlayerHeroes.Instance.Infos[1].Level, Wallet.Exp));

        // Leaving the panel copies the chosen hero's name and level to the player's data
        // transport.
        Do("tap Yes", "tap HeroBack");
        Assert.Equal(("Broccoli", 2), (PlayerInfo.instance.myDataTransport.HeroName, PlayerInfo.instance.myDataTransport.Level));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The weapon panel ---------------------------------------------------------------

    private static string WeaponPanel() => Play.Hall(_ =>
    {
        // Adds two weapons after the starting one, giving the weapon panel three inventory
        // entries.
        PlayerWeapons.Instance.AddWeapon("Bazooka", ERare.EPIC);
        PlayerWeapons.Instance.AddWeapon("Plunger", ERare.RARE);
    });

    [Fact]
    public void InventoryWeaponIsEquippedToTheSecondSlotAndInspected()
    {
        string dir = WeaponPanel();
        // Slot2 makes the second carry slot the equip target before an inventory cell is picked.
        Do("walk 1 0", "tap Interact", "tap Next", "tap Next", "tap Slot2");
        string third = PlayerWeapons.Instance.Infos[2].Name;
        Do("tap Cell3", "tap Equip");
        // The equipped weapon is moved to inventory index 1, so Carry.dat reads 0 then 1 and
        // Infos[1] now holds what was the third entry.
        Assert.Equal(new[] { 0, 1 }, SaveLoad.LoadList<int>(Path.Combine(dir, "Carry.dat")));
        Assert.Equal(third, PlayerWeapons.Instance.Infos[1].Name);
        // The carried instance is a prefab clone, so its name is compared without the "(Clone)"
        // suffix.
        Assert.Equal(third, PlayerWeapons.Instance.WeaponCarry[1].name.Replace("(Clone)", ""));

        // The first tap selects Cell1 and the second opens its info panel listing the rarity
        // bonus; tapping the panel closes it.
        string shown = Do("tap Cell1", "tap Cell1");
        Assert.Contains("[WeaponInfo]", shown);
        Assert.Contains("Common: Reload 10% faster", shown);
        Assert.DoesNotContain("[WeaponInfo]", Do("tap WeaponInfo"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WeaponUpgradeIsFreeInTheTutorialThenPaidInGoldAndRefusedWhenShort()
    {
        string dir = WeaponPanel();
        Do("walk 1 0", "tap Interact", "tap Next", "tap Next");
        int gold = Wallet.Gold;
        // The tutorial upgrade costs nothing, while the next one costs 400 gold and shows level 2
        // on Cell1.
        Do("tap UpgradeWeapon");
        Assert.Equal((1, gold), (PlayerWeapons.Instance.Infos[0].Level, Wallet.Gold));
        Assert.Contains("Cell1 \"2", Do("tap UpgradeWeapon"));
        Assert.Equal(gold - 400, Wallet.Gold);
        // Level 2 is both saved to disk and applied to the weapon carried in slot 0.
        Assert.Equal(2, SaveLoad.LoadList<WeaponInfo>(Path.Combine(dir, "PlayerWeapons.dat"))[0].Level);
        Assert.Equal(2, PlayerWeapons.Instance.WeaponCarry[0].Level);

        // 699 gold is short of the next upgrade, which is refused with no change to level or gold.
        PlayerResources.Instance.Remove(EResource.Gold, Wallet.Gold - 699);
        Assert.Contains("Message: Not enough money. Buy more?", Do("tap UpgradeWeapon"));
        Assert.Equal((2, 699), (PlayerWeapons.Instance.Infos[0].Level, Wallet.Gold));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Gacha tickets and draws --------------------------------------------------

    [Fact]
    public void TicketsAreBoughtAndEachDrawSpendsOneForANewWeapon()
    {
        string dir = Play.Hall();
        int gold = Wallet.Gold, diamond = Wallet.Diamond;
        // Two gold tickets cost 500 gold in all, which is 250 each.
        Do("walk 1 0.5", "tap Interact", "tap Next", "tap Next", "tap BuyGoldTicket", "tap BuyGoldTicket");
        Assert.Equal((gold - 500, 2), (Wallet.Gold, Wallet.TicketGold));

        // A spin spends one ticket, and after the four-second wait one weapon besides the starting
        // Glock is owned and saved.
        string shown = Do("tap Spin", "wait 4");
        Assert.Equal(1, Wallet.TicketGold);
        WeaponInfo drawn = PlayerWeapons.Instance.Infos.Single(w => w.Name != "Glock");
        Assert.Contains("RewardWeapon: " + drawn.Name, shown);
        // The drawn rarity must have a non-zero rate in the Gold machine's row for that weapon;
        // the rate array is indexed by the rarity's enum value.
        GachaponData row = Resources.LoadAll<GachaponData>("Gachapon/Gold").Single(d => d.Name == drawn.Name);
        Assert.True(new[] { row.RateCommon, row.RateRare, row.RateEpic, row.RateLegend }[(int)drawn.Rarelity] > 0);
        Assert.Equal(2, SaveLoad.LoadList<WeaponInfo>(Path.Combine(dir, "PlayerWeapons.dat")).Count);

        // One diamond ticket costs 100 diamonds, and the diamond spin here yields an epic Plunger.
        Do("tap ReceiveWeapon", "tap DiamondMachineTab", "tap BuyDiamondTicket");
        Assert.Equal((diamond - 100, 1), (Wallet.Diamond, Wallet.TicketDiamond));
        Assert.Contains("RewardWeapon: Plunger", Do("tap Spin", "wait 4"));
        Assert.Equal(0, Wallet.TicketDiamond);
        Assert.Contains(PlayerWeapons.Instance.Infos, w => w.Name == "Plunger" && w.Rarelity == ERare.EPIC);

        // With no ticket left the spin is refused, and running four more seconds adds no weapon,
        // so the count stays at 3.
        Assert.Contains("Message: Not enough ticket.", Do("tap ReceiveWeapon", "tap Spin"));
        EngineHost.Run(4);
        Assert.Equal(3, PlayerWeapons.Instance.Infos.Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Fusion ------------------------------------------------------------------------------

    [Fact]
    public void FusionTakesThreeUncarriedWeaponsAndGivesOneStronger()
    {
        string dir = Play.Hall(_ =>
        {
            PlayerWeapons.Instance.AddWeapon("Bazooka", ERare.EPIC);
            PlayerWeapons.Instance.AddWeapon("Plunger", ERare.RARE);
            PlayerWeapons.Instance.AddWeapon("Shovel", ERare.COMMON);
        });
        int gold = Wallet.Gold;
        // With Cells 1 to 3 picked, Fuse is not yet tappable; adding Cell4 shows the outcome
        // rates.
        Do("walk -1 0.5", "tap Interact", "tap Next", "tap Next", "tap Cell1", "tap Cell2", "tap Cell3");
        Refused("tap Fuse");
        Assert.Contains("FusionRate: 0% Rare, 65% Epic, 35% Legend", Do("tap Cell4"));

        // Fusion leaves the carried Glock plus one new epic or legendary weapon in place of the
        // three added ones, saves the two-entry list and spends no gold.
        string shown = Do("tap Fuse", "wait 2.5");
        var weapons = PlayerWeapons.Instance.Infos;
        Assert.Equal(2, weapons.Count);
        Assert.Equal("Glock", weapons[0].Name);
        Assert.Contains(weapons[1].Rarelity, new[] { ERare.EPIC, ERare.LEGENDARY });
        Assert.Contains("RewardWeapon: " + weapons[1].Name, shown);
        Assert.Equal(2, SaveLoad.LoadList<WeaponInfo>(Path.Combine(dir, "PlayerWeapons.dat")).Count);
        Assert.Equal(gold, Wallet.Gold);
        Assert.Contains("FuseLabel: 200", shown);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- The shop ------------------------------------------------------------------------

    [Fact]
    public void ShopSellsItemsForGoldOrDiamonds()
    {
        string dir = Play.Hall();
        int gold = Wallet.Gold, diamond = Wallet.Diamond;
        // AddGold opens the shop on its gold packs.
        Assert.Contains("BuyGold2000", Do("tap AddGold"));
        // A potion for gold costs 500 gold and a shield for diamonds costs 100 diamonds; each
        // purchase adds one to the saved item counts, and Freeze stays at 0.
        Do("tap ItemShopTab", "tap PotionForGold", "tap ShieldForDiamond");
        Assert.Equal((gold - 500, diamond - 100), (Wallet.Gold, Wallet.Diamond));
        var items = SaveLoad.LoadDict<EItem, int>(Path.Combine(dir, "PlayerItems.dat"));
        Assert.Equal((1, 1, 0), (items[EItem.Potion], items[EItem.Shield], items[EItem.Freeze]));

        // Leaves 499 gold, short of the Freeze price, so the purchase is refused and no Freeze is
        // added.
        PlayerResources.Instance.Remove(EResource.Gold, Wallet.Gold - 499);
        Assert.Contains("Message: Not enough money. Buy more?", Do("tap ItemShopTab", "tap FreezeForGold"));
        Assert.Equal((499, 0), (Wallet.Gold, PlayerItems.Instance.Infos[EItem.Freeze]));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Limited bundles ---------------------------------------------------------------------

    [Fact]
    public void BundleOffersShowTheirContentsAndClose()
    {
        Play.Hall();
        // The starter bundle lists its contents, and the ticket offer's countdown starts just
        // under 24 hours.
        string shown = Do("tap BundleIcon");
        Assert.Contains("StarterContent: Carrot + Galting gun (epic) + 10000 gold", shown);
        Assert.Contains("TicketTime: Time Remaining 23:59:", shown);
        Assert.DoesNotContain("[BundlePanel]", Do("tap BundleClose"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Hourly gift -------------------------------------------------------------------

    private static int Wealth() => Wallet.Gold + Wallet.Diamond + Wallet.Exp + Wallet.TicketGold + Wallet.TicketDiamond
        + PlayerItems.Instance.Infos.Values.Sum() + PlayerWeapons.Instance.Infos.Count;

    [Fact]
    public void HourlyGiftIsGrantedOnceItsTimeHasComeThenWaitsFourHours()
    {
        // HourlyGift.dat holds the next grant time as DateTime.ToBinary; writing a time one minute
        // in the past makes the gift ready when the Hall opens.
        string dir = Play.Hall(d =>
        {
            using (var file = new BinaryWriter(File.Create(Path.Combine(d, "HourlyGift.dat"))))
                file.Write(DateTime.Now.AddMinutes(-1).ToBinary());
        });
        Assert.Contains("HourlyGift \"ready!\"", Do("screen"));
        int wealth = Wealth();

        string shown = Do("tap HourlyGift");
        // Any reward raises Wealth, which sums every currency, ticket, item count and the weapon
        // count, so the check holds whichever reward was drawn.
        Assert.True(Wealth() > wealth);
        Assert.Matches(@"\[(ResourceReward|WeaponReward)\]", shown);
        // The next grant is set four hours ahead, so the timer reads 03:59:5x and the saved time
        // lies 239 to 240 minutes from now.
        Assert.Contains("HourlyGift \"03:59:5", shown);
        using (var file = new BinaryReader(File.OpenRead(Path.Combine(dir, "HourlyGift.dat"))))
            Assert.InRange((DateTime.FromBinary(file.ReadInt64()) - DateTime.Now).TotalMinutes, 239, 240);

        wealth = Wealth();
        // Tapping again before that time adds nothing.
        Do("tap HourlyGift");
        Assert.Equal(wealth, Wealth());
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Daily gift --------------------------------------------------------------------

    [Fact]
    public void DailyGiftGivesTheNextDaysGiftOncePerDay()
    {
        // Setting all three days to yesterday makes today day 2 of the gift cycle.
        string dir = Play.Hall(d => SaveLoad.SaveClass(Path.Combine(d, "DailyGift.dat"), new DailyGiftTimeData
        {
            StartDay = DateTime.Today.AddDays(-1), CurrentDay = DateTime.Today.AddDays(-1), RewardDay = DateTime.Today.AddDays(-1),
        }));
        Assert.Contains("Today: Day 2", Do("walk -0.5 -1", "tap Interact"));

        // Day 2's gift is one gold ticket; claiming it marks Received2 and saves today as
        // RewardDay.
        string shown = Do("tap ClaimGift");
        Assert.Equal(1, Wallet.TicketGold);
        Assert.Contains("RewardDesc: Gold Ticket x1", shown);
        Assert.Contains("Received2", shown);
        Assert.Equal(DateTime.Today, SaveLoad.LoadClass<DailyGiftTimeData>(Path.Combine(dir, "DailyGift.dat")).RewardDay);

        Do("tap ReceiveReward");
        // After ReceiveReward, ClaimGift cannot be tapped again today.
        Refused("tap ClaimGift");
        Assert.Equal(1, Wallet.TicketGold);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Daily missions ----------------------------------------------------------------------

    [Fact]
    public void FinishedDailyMissionIsMarkedClaimedOnceAndANewDayStartsAfresh()
    {
        string dir = Play.Hall(d =>
        {
            // The saved missions are dated yesterday and all complete, yet mission 1 shows 0/1 on
            // opening, so the new day starts them afresh. The UpgradeWeapon call counts toward
            // mission 2, which alone becomes claimable.
            SaveLoad.SaveClass(Path.Combine(d, "PlayerMissions.dat"), new DailyMissionInfo
            {
                LastTime = DateTime.Now.AddDays(-1),
                Missions = Enumerable.Range(0, 6).Select(_ => new MissionInfo { Target = 1, Current = 1 }).ToArray(),
            });
            PlayerMissions.Instance.UpgradeWeapon();
        });
        string shown = Do("walk -1 -0.5", "tap Interact");
        Assert.Contains("Daily1Progress: 0/1", shown);
        Assert.Contains("Daily2Progress: 1/1", shown);
        Assert.Contains("ClaimMission2", shown);
        Assert.DoesNotContain("ClaimMission1", shown);

        int gold = Wallet.Gold;
        // Claiming pays 200 gold, sets IsRewared both in memory and on disk, and removes the claim
        // button.
        shown = Do("tap ClaimMission2");
        Assert.Contains("Claimed2: claimed", shown);
        Assert.Contains("RewardDesc: Gold x200", shown);
        Assert.Equal(gold + 200, Wallet.Gold);
        Assert.True(PlayerMissions.Instance.Missions[1].IsRewared);
        Assert.True(SaveLoad.LoadClass<DailyMissionInfo>(Path.Combine(dir, "PlayerMissions.dat")).Missions[1].IsRewared);
        Refused("tap ClaimMission2");
        Assert.Equal(gold + 200, Wallet.Gold);
        Assert.Empty(EngineHost.Exceptions);
    }

    // ---- Sound switches ----------------------------------------------------------------------

    [Fact]
    public void SoundSwitchesTurnTheMixersAndSaveTheirSetting()
    {
        string dir = Play.Hall();
        // Each switch moves its mixer to the OFF snapshot and stores 0 under its PlayerPrefs key,
        // written to PlayerPrefs.json in the save directory.
        Do("tap Music", "tap Sfx");
        Assert.Equal("OFF", Resources.Load<AudioMixer>("MixerMusic").activeSnapshot.name);
        Assert.Equal("OFF", Resources.Load<AudioMixer>("MixerSFX").activeSnapshot.name);
        string saved = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"));
        Assert.Contains("\"Music\": 0", saved);
        Assert.Contains("\"SFX\": 0", saved);

        // A second tap turns music back on, restoring the ON snapshot and a stored 1.
        Assert.Contains("Music \"Music on\"", Do("tap Music"));
        Assert.Equal("ON", Resources.Load<AudioMixer>("MixerMusic").activeSnapshot.name);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
