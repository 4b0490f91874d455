/*
 * Builds the Hall's menu panels in code. Each method creates one panel component through Panel<T>
 * and adds child controls through Scenes and the Btn, Hint, Label, Cell, Upgrade, Effects, Row and
 * Back helpers. It then hands those objects to the component through S as alternating name and
 * value arguments. The InventoryUI returned by Inventory() is passed into the weapon, fusion and
 * map builders, so all three hold the same instance, and the DailyGiftManager from GiftPanel is
 * passed into MissionPanel. HallCellName renames each cell copied from the shared cell prefab
 * after its CellUI Id.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Hall's menu panels: hero, weapon with the inventory, fusion, gacha, level map, daily gift, daily missions.</summary>
internal static partial class HallBuilder
{
    /// <summary>
    /// Static cache shared by every Inventory call. The prefab and its CellUI are built only while
    /// this is null, so later calls reuse the first cell prefab. Unity's == also reports a
    /// destroyed object as null, so a destroyed prefab would be rebuilt.
    /// </summary>
    private static CellUI cellPrefab;

    // ------------------------------------------------------------------------------------------
    // Hero panel: the viewed hero (name, body, buy/choose, day condition), the hero strip, the
    // stats with the upgrade button, the skill, the tutorial overlay.
    // ------------------------------------------------------------------------------------------
    private static HeroPickerUI HeroPanel()
    {
        var ui = Panel<HeroPickerUI>("HeroPanel");
        Transform t = ui.transform;
        var view = Scenes.UI<ChooseHeroUI>(t, "HeroView");
        Transform v = view.transform;
        var body = Scenes.UI<SkeletonGraphic>(v, "HeroBody");
        var hand = Scenes.UI<SkeletonGraphic>(v, "HeroHand");
        // BuyHero starts with an empty label. Label(buy) is passed below as _goldPrice, so the
        // price text is the buy button's own label.
        Button buy = Btn(v, "BuyHero", ""), choose = Btn(v, "ChooseHero", "Choose");
        // Both Button components and their GameObjects are handed over under separate names
        // (_buyButton/_buy, _chooseButton/_choose). HandBone is created under the hand's
        // transform, so the hand graphic must exist before this call.
        S(view, "_heroName", Scenes.Text(v, "HeroName"), "_icon", body, "_hand", hand,
            "_bone", Scenes.UI<BoneFollowerGraphic>(hand.transform, "HandBone"),
            "_chooseButton", choose, "_buyButton", buy, "_buy", buy.gameObject, "_choose", choose.gameObject,
            "_goldPrice", Label(buy), "_condition", Scenes.Text(v, "Condition"));

        // One icon per hero of Resources "Heroes", in its order: Hero<Name>.
        var strip = Scenes.UI<SelectHeroUI>(t, "HeroStrip");
        // Every HeroData under Resources/Heroes gets one strip icon, in the order LoadAll returns
        // them. A new asset there adds a button with no code change, and an empty folder gives a
        // zero-length icon array.
        HeroData[] heroes = Resources.LoadAll<HeroData>("Heroes");
        var icons = new IconPickerUI[heroes.Length];
        for (int i = 0; i < heroes.Length; i++)
        {
            // The button name comes from HeroName, e.g. a HeroName of Ace gives HeroAce. Two
            // heroes with the same HeroName would give two buttons with the same name.
            Button icon = Btn(strip.transform, "Hero" + heroes[i].HeroName, null);
            Transform it = icon.transform;
            // The picker is added to the button's own GameObject, and icons[i] is filled for
            // heroes[i], so the picker array keeps the hero array's order.
            icons[i] = icon.gameObject.AddComponent<IconPickerUI>();
            // _bg takes the Image on the button object itself; if that object had no Image,
            // GetComponent would return null and _bg would be null.
            S(icons[i], "_bg", icon.GetComponent<Image>(), "_icon", Scenes.Image(it, "Icon"), "_level", Scenes.Text(it, "Level"),
                "_tick", Hint(it, "Tick", "✓"), "_button", icon);
        }
        // Set after the loop, so the strip receives the filled array rather than one still being
        // built.
        S(strip, "_iconPickers", icons);

        var skill = Scenes.UI<SkillUI>(t, "HeroSkill");
        S(skill, "_icon", Scenes.Image(skill.transform, "SkillIcon"), "_name", Scenes.Text(skill.transform, "SkillName"), "_desc", Scenes.Text(skill.transform, "SkillDesc"));
        UpgradeUI upgrade = Upgrade(t, "HeroStats", true, "UpgradeHero");
        // The level text is made under the UpgradeUI returned by Upgrade, so it has to come after
        // that call.
        S(upgrade, "_level", Scenes.Text(upgrade.transform, "HeroLevel"));
        // The tutorial text names the UpgradeHero button that was passed to Upgrade above.
        S(ui, "_chooseHero", view, "_selectHero", strip, "_upgrade", upgrade, "_skill", skill,
            "_tutorial", Hint(t, "HeroTutorial", "Tap UpgradeHero: this first upgrade is free!"),
            "_dialogueData", Scenes.Load<DialogueData>("Dialogues/Hall Hero"));
        // The Back result is dropped here, while FusionPanel and GachaPanel pass theirs on as
        // _backButton.
        Back(t, "HeroBack");
        return ui;
    }

    // ------------------------------------------------------------------------------------------
    // The inventory grid shared by the weapon and fusion panels; its cells (Cell1, Cell2 ...) come
    // from the cell prefab.
    // ------------------------------------------------------------------------------------------
    private static InventoryUI Inventory()
    {
        if (cellPrefab == null)
        {
            // HallCellName is one of the prefab's components, so every cell copied from it renames
            // itself in Start.
            GameObject prefab = Scenes.Prefab("Cell", typeof(Image), typeof(Button), typeof(HallCellName));
            cellPrefab = Cell(prefab);
        }
        var ui = Panel<InventoryUI>("Inventory");
        // The Weapon Cells asset is loaded again by FusionPanel under the same path. _gridSize is
        // fixed at 12 here.
        S(ui, "_cellPrefab", cellPrefab, "_container", Scenes.UI(ui.transform, "Grid").transform,
            "_cellImages", Scenes.Load<WeaponCellData>("Config/Weapon Cells"), "_nullWeaponData", Scenes.Load<WeaponData>("Weapons/Null"),
            "_gridSize", 12);
        return ui;
    }

    // Weapon panel: the two carry slots, the viewed weapon's name, stats, passives, equip and
    // upgrade; plus the weapon info panel that a second tap on a selected cell opens.
    private static WeaponPickerUI WeaponPanel(InventoryUI inventory)
    {
        var ui = Panel<WeaponPickerUI>("WeaponPanel");
        Transform t = ui.transform;
        var equip = Scenes.UI<WeaponEquipUI>(t, "Slots");
        // Slot1 and Slot2 are buttons turned into cells by passing their GameObjects to Cell, the
        // same call Inventory makes on the prefab.
        S(equip, "_inventory", inventory, "_cellOne", Cell(Btn(equip.transform, "Slot1", null).gameObject),
            "_cellTwo", Cell(Btn(equip.transform, "Slot2", null).gameObject));
        // WeaponPickerUI, WeaponEquipUI and WeaponInfoUI all receive the one inventory passed in.
        S(ui, "_inventory", inventory, "_upgrade", Upgrade(t, "WeaponStats", false, "UpgradeWeapon"),
            "_passive", Effects(t, "WeaponEffects"), "_equip", equip, "_weaponName", Scenes.Text(t, "WeaponName"),
            "_buttonEquip", Btn(t, "Equip", "Equip"), "_tutorial", Hint(t, "WeaponTutorial", "Tap UpgradeWeapon: this first upgrade is free!"),
            "_equipClip", Scenes.Art<AudioClip>("Equip"), "_dialogueData", Scenes.Load<DialogueData>("Dialogues/Hall Weapon"));
        Back(t, "WeaponBack");

        // WeaponInfo comes from its own Panel call rather than being made under t, and only the
        // WeaponPickerUI is returned from this method.
        var info = Panel<WeaponInfoUI>("WeaponInfo");
        Transform i = info.transform;
        // This Upgrade call passes no button name, unlike WeaponStats above, which names
        // UpgradeWeapon.
        S(info, "_inventory", inventory, "_icon", Scenes.Image(i, "InfoIcon"), "_border", Scenes.Image(i, "InfoBorder"),
            "_upgrade", Upgrade(i, "InfoStats", false), "_effect", Effects(i, "InfoEffects"));
        return ui;
    }

    // Fusion panel: three slots filled from the inventory, the rate line, the Fuse button (its label
    // is the price) and the effect animator.
    private static FusionUI FusionPanel(InventoryUI inventory)
    {
        var ui = Panel<FusionUI>("FusionPanel");
        Transform t = ui.transform;
        // Three slots named FusionSlot1 to FusionSlot3; i + 1 makes the names start at 1.
        var slots = new CellUI[3];
        for (int i = 0; i < slots.Length; i++)
            slots[i] = Cell(Btn(t, "FusionSlot" + (i + 1), null).gameObject);
        // Fuse starts with an empty label. Its label is handed over as _price and the button
        // itself as _start, so the price shows on the button that starts the fusion.
        Button fuse = Btn(t, "Fuse", "");
        // _priceFusion is fixed at 200 here. The slot array goes in last as _slotUI.
        S(ui, "_inventory", inventory, "_cellImages", Scenes.Load<WeaponCellData>("Config/Weapon Cells"),
            "_decs", Scenes.Text(t, "FusionRate"), "_price", Label(fuse), "_start", fuse,
            "_effectAnim", Scenes.UI<Animator>(t, "FusionEffect"),
            "_tutorialSelect", Hint(t, "FusionSelectTutorial", "Pick three weapons from the inventory"),
            "_tutorialFusion", Hint(t, "FusionTutorial", "Tap Fuse: this first fusion is free!"),
            "_backButton", Back(t, "FusionBack"), "_dialogueData", Scenes.Load<DialogueData>("Dialogues/Hall Fusion"),
            "_fusionClip", Scenes.Art<AudioClip>("Fusion"), "_priceFusion", 200, "_slotUI", slots);
        return ui;
    }

    // ------------------------------------------------------------------------------------------
    // Gacha panel: the Spine machine, the gold/diamond machine tabs, ticket counts, ticket buttons
    // (label = price), the Spin button, the tutorial overlays.
    // ------------------------------------------------------------------------------------------
    private static GachaControlUI GachaPanel()
    {
        var ui = Panel<GachaControlUI>("GachaPanel");
        Transform t = ui.transform;
        var machine = Scenes.UI<SkeletonGraphic>(t, "Machine");
        machine.skeletonDataAsset = Scenes.Art<SkeletonDataAsset>("Gacha Machine");
        // Each machine has two buttons with the same caption: an On button and a Tab button.
        Button goldOn = Btn(t, "GoldMachine", "Gold machine"), goldOff = Btn(t, "GoldMachineTab", "Gold machine");
        Button gemOn = Btn(t, "DiamondMachine", "Diamond machine"), gemOff = Btn(t, "DiamondMachineTab", "Diamond machine");
        Button buyGold = Btn(t, "BuyGoldTicket", ""), buyGem = Btn(t, "BuyDiamondTicket", "");
        // The diamond text is made before the S call so that it can be switched off below and then
        // passed as _diamondDesc.
        GameObject gemDesc = Scenes.Text(t, "DiamondDesc", "Diamond tickets draw rare to legendary weapons").gameObject;
        // Switches off the gold tab, the diamond On button, the diamond ticket button and the
        // diamond text. The panel therefore opens on the gold machine, with its On button, ticket
        // button and text showing, and the diamond machine is reachable only through its tab.
        foreach (GameObject off in new[] { goldOff.gameObject, gemOn.gameObject, buyGem.gameObject, gemDesc })
            off.SetActive(false);
        S(ui, "_goldPerTicket", 500, "_diamondPerTicket", 100, "_distance", 256f, "_machine", machine,
            "_goldBG", Scenes.Art<Sprite>("Gold BG"), "_diamondBG", Scenes.Art<Sprite>("Diamond BG"),
            "_activeGold", goldOn, "_deactiveGold", goldOff, "_activeDiamond", gemOn, "_deactiveDiamond", gemOff,
            "_buyGoldTicket", buyGold, "_buyDiamondTicket", buyGem,
            "_goldDesc", Scenes.Text(t, "GoldDesc", "Gold tickets draw common to epic weapons").gameObject, "_diamondDesc", gemDesc,
            "_backButton", Back(t, "GachaBack"), "_goldTicketCount", Scenes.Text(t, "GoldTickets"), "_diamondTicketCount", Scenes.Text(t, "DiamondTickets"),
            "_goldTicketPrice", Label(buyGold), "_diamondTicketPrice", Label(buyGem),
            "_machineAnim", Scenes.UI<Animation>(t, "MachineHand"),
            "_tutorialBuy", Hint(t, "TicketTutorial", "Tap BuyGoldTicket: the first ticket is free!"),
            "_tutorialGacha", Hint(t, "GachaTutorial", "Tap Spin to draw a weapon"),
            "_dialogueData", Scenes.Load<DialogueData>("Dialogues/Hall Gacha"),
            "_buttonClip", Scenes.Art<AudioClip>("Button"), "_machineClip", Scenes.Art<AudioClip>("Gacha Machine"));
        // Spin is made after S and not passed to it; it is bound to StartGacha by the nameof
        // string, which follows the method if it is renamed.
        Btn(t, "Spin", "Spin", ui, nameof(GachaControlUI.StartGacha));
        return ui;
    }

    // ------------------------------------------------------------------------------------------
    // Level map (one panel for the three zones): level nodes Level1..Level5 with lock / selected /
    // next marks, the level info with its missions, the star chests Chest1..Chest5, Play, and the
    // carried weapons (LevelWeaponUI, refreshed by the panel's Show clip).
    // ------------------------------------------------------------------------------------------
    private static LevelPickerUI MapPanel(InventoryUI inventory)
    {
        var ui = Panel<LevelPickerUI>("MapPanel");
        Transform t = ui.transform;
        var nodes = Scenes.UI<LevelNodeControlUI>(t, "Levels");
        // Three zone maps, Zone1Map to Zone3Map, captioned Zone 1 to Zone 3 and placed under the
        // node container.
        var maps = new GameObject[3];
        for (int z = 0; z < maps.Length; z++)
            maps[z] = Scenes.Text(nodes.transform, "Zone" + (z + 1) + "Map", "Zone " + (z + 1)).gameObject;
        var list = new LevelNodeControlUI.LevelNode[5];
        for (int l = 0; l < list.Length; l++)
        {
            Button node = Btn(nodes.transform, "Level" + (l + 1), "Level " + (l + 1));
            Transform n = node.transform;
            list[l] = new LevelNodeControlUI.LevelNode
            {
                Button = node,
                Stars = new[] { Scenes.Shown(n, node.name + "Star1"), Scenes.Shown(n, node.name + "Star2"), Scenes.Shown(n, node.name + "Star3") },
                Lock = Hint(n, "Lock", "locked"),
                Select = Hint(n, "Selected", "selected"),
                Current = Hint(n, "Current", "next"),
            };
        }
        // _starDelay is fixed at 0.3f.
        S(nodes, "_nodes", list, "_starSprites", Scenes.Load<SpriteData>("Config/Mission Star"), "_zoneMaps", maps, "_starDelay", 0.3f);

        // This is the only Panel call in the file given a parent transform (t).
        var info = Panel<LevelInfoUI>("LevelInfo", t);
        S(info, "_rows", new object[] { Row(info.transform, "Mission1"), Row(info.transform, "Mission2"), Row(info.transform, "Mission3") });

        var chests = Scenes.UI<LevelChestUI>(t, "ChestBar");
        var buttons = new Button[5];
        var ready = new GameObject[5];
        var opened = new GameObject[5];
        // buttons[c], ready[c] and opened[c] share index c, so Chest3's button and its Ready and
        // Opened marks all sit at index 2.
        for (int c = 0; c < buttons.Length; c++)
        {
            buttons[c] = Btn(chests.transform, "Chest" + (c + 1), "Chest " + (c + 1));
            ready[c] = Hint(buttons[c].transform, "Ready", "ready");
            opened[c] = Hint(buttons[c].transform, "Opened", "opened");
        }
        S(chests, "_progress", Scenes.Fill(chests.transform, "StarProgress"), "_starCount", Scenes.Text(chests.transform, "Stars"), "_chests", buttons, "_ready", ready, "_opened", opened);

        S(ui, "_nodeControl", nodes, "_infoPanel", info, "_chestBar", chests,
            "_playButton", Btn(t, "Play", "Play", ui, nameof(LevelPickerUI.Play)).gameObject,
            "_tutorialNode", Hint(t, "MapTutorialNode", "This is your next level"),
            "_tutorialPlay", Hint(t, "MapTutorialPlay", "Tap Play to start it"));

        // LevelWeaponUI is added to the map panel's own GameObject, the one holding the Animator,
        // because Unity animation events call methods on components of the Animator's GameObject.
        var carried = ui.gameObject.AddComponent<LevelWeaponUI>();
        S(carried, "_weaponOne", Cell(Btn(t, "CarryWeapon1", null).gameObject), "_weaponTwo", Cell(Btn(t, "CarryWeapon2", null).gameObject),
            "_inventory", inventory);
        // Hooks LevelWeaponUI.Init to time 0f of the Show clip through AddClipEvent. If the panel
        // had no Animator, GetComponent would give null and this line would throw a
        // NullReferenceException.
        ui.GetComponent<Animator>().runtimeAnimatorController.AddClipEvent("Show", nameof(LevelWeaponUI.Init), 0f);
        Back(t, "MapBack");
        return ui;
    }

    // ------------------------------------------------------------------------------------------
    // Daily gift: the seven days (GiftDay1..7 with amount Day1..7 and a "received" mark), today,
    // the claim button; daily missions: six rows with their claim buttons, "claimed" marks and rewards
    // (granted through the daily gift).
    // ------------------------------------------------------------------------------------------
    private static DailyGiftManager GiftPanel()
    {
        var ui = Panel<DailyGiftManager>("DailyGiftPanel");
        Transform t = ui.transform;
        // Seven days: index d holds day d + 1, so GiftDay1 is at index 0.
        var days = new RewardInfoAva[7];
        var received = new GameObject[7];
        for (int d = 0; d < days.Length; d++)
        {
            days[d] = Scenes.UI<RewardInfoAva>(t, "GiftDay" + (d + 1));
            // ava and amountTxt are assigned directly on each RewardInfoAva, not through S.
            days[d].ava = Scenes.Image(days[d].transform, "Icon");
            days[d].amountTxt = Scenes.Text(days[d].transform, "Day" + (d + 1));
            received[d] = Hint(days[d].transform, "Received" + (d + 1), "received");
        }
        var resources = new List<object>();
        // One sprite per listed reward type, named by ToString, e.g. RewardType.GoldTicket loads
        // the art GoldTicket. The list follows RewardType's first five values in order; Item,
        // Weapon and Character get no entry here.
        foreach (RewardType type in new[] { RewardType.Gold, RewardType.Diamond, RewardType.Exp, RewardType.GoldTicket, RewardType.DiamondTicket })
            resources.Add(Scenes.Art<Sprite>(type.ToString()));
        S(ui, "_days", days, "_received", received, "_claim", Btn(t, "ClaimGift", "Claim"), "_dayText", Scenes.Text(t, "Today"),
            "_resourceIcons", resources, "_itemIcons", new object[] { Scenes.Art<Sprite>("Potion"), Scenes.Art<Sprite>("Shield"), Scenes.Art<Sprite>("Freeze") });
        Back(t, "GiftBack");
        return ui;
    }

    /// <summary>
    /// Needs the DailyGiftManager built by GiftPanel; it is stored as _dailyGift.
    /// </summary>
    private static DailyMissionUI MissionPanel(DailyGiftManager gift)
    {
        var ui = Panel<DailyMissionUI>("DailyMissionPanel");
        // Six missions; rows, claims and claimed share index m, so ClaimMission1 and Claimed1 sit
        // under Daily1 at index 0.
        var rows = new MissionRowUI[6];
        var claims = new Button[6];
        var claimed = new GameObject[6];
        for (int m = 0; m < rows.Length; m++)
        {
            rows[m] = Row(ui.transform, "Daily" + (m + 1));
            claims[m] = Btn(rows[m].transform, "ClaimMission" + (m + 1), "Claim");
            claimed[m] = Hint(rows[m].transform, "Claimed" + (m + 1), "claimed");
        }
        // _rewards pairs with the rows by index: index 3 (Daily4) gives one Potion and index 5
        // (Daily6) ten Diamonds.
        S(ui, "_rows", rows, "_claimButtons", claims, "_claimed", claimed, "_dailyGift", gift, "_rewards", new[]
        {
            new RewardData { Type = RewardType.Gold, Amount = 200 }, new RewardData { Type = RewardType.Gold, Amount = 200 },
            new RewardData { Type = RewardType.GoldTicket, Amount = 1 }, new RewardData { Type = RewardType.Item, Item = EItem.Potion, Amount = 1 },
            new RewardData { Type = RewardType.Gold, Amount = 300 }, new RewardData { Type = RewardType.Diamond, Amount = 10 },
        });
        Back(ui.transform, "MissionBack");
        return ui;
    }
}

/// <summary>
/// Names an inventory cell made from the cell prefab after its index, Cell1 for inventory index
/// 0 and so on, so that a typed line can tap it (every copy would otherwise be "Cell(Clone)").
/// </summary>
public class HallCellName : MonoBehaviour
{
    private void Start()
    {
        // Id 0 gives Cell1 and Id 11 gives Cell12. This runs in Start, so the rename happens on
        // the cell's first active frame. If the object carried no CellUI, GetComponent would
        // return null and reading Id would throw.
        name = "Cell" + (GetComponent<CellUI>().Id + 1);
    }
}
