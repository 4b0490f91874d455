using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Scene 2 "Hall": the walkable lobby with its player and the objects that open the menu panels,
/// the HUD (joystick, shoot/interact, counters, offers, hourly gift, sound), every menu panel under
/// PanelControlUI, the reward pop-ups, PopupMessages, the shop kept across loads and the dialogue
/// box. Object names are the ones typed lines tap (notes-h9.md lists them).
/// </summary>
internal static partial class HallBuilder
{
    // Distance of the interactable objects from the spawn point, and their trigger radius.
    private const float Ring = 5f, Reach = 1.5f;

    private static PanelControlUI control;
    private static OnModifyHeroManager spawner;
    private static Transform menu;

    internal static void Build()
    {
        Camera camera = Scenes.Camera();
        GameObject hud = Scenes.Canvas("CanvasHud");
        menu = Scenes.UI(null, "Menu").transform;
        control = menu.gameObject.AddComponent<PanelControlUI>();
        spawner = Scenes.Add<OnModifyHeroManager>(null, "PlayerSpawner");

        World();
        HourlyGiftManager hourly = Hud(hud, camera);
        spawner.playerPrefab = Scenes.PlayerPrefab;
        spawner.currPlayer = Object.Instantiate(Scenes.PlayerPrefab, Vector3.zero, Quaternion.identity);

        InventoryUI inventory = Inventory();
        LevelPickerUI map = MapPanel(inventory);
        DailyGiftManager gift = GiftPanel();
        S(control, "_heroPanel", HeroPanel(), "_weaponPanel", WeaponPanel(inventory), "_levelPanel", map,
            "_gachaPanel", GachaPanel(), "_fusionPanel", FusionPanel(inventory), "_dailyGiftPanel", gift,
            "_dailyMissionPanel", MissionPanel(gift), "_buttonClip", Scenes.Art<AudioClip>("Button"));
        Bundles(Btn(hud.transform, "BundleIcon", "Offers", control, nameof(PanelControlUI.OpenBundle)).gameObject);
        Popups(hourly, gift, map, inventory);
        Shop();
        Scenes.DialogueBox();
        Scenes.Obj("Notification", null, typeof(Notification));
    }

    // ------------------------------------------------------------------------------------------
    // The lobby floor: the objects sit on a ring around the spawn point, each in its own stick
    // direction (stick X Y with X, Y in {-1, -0.5, 0, 0.5, 1}); about a second of walking reaches one.
    // ------------------------------------------------------------------------------------------
    private static void World()
    {
        Transform hall = Scenes.Obj("HallFloor", null, typeof(SpriteRenderer)).transform;
        Item(hall, "WeaponRack", 1, 0, EPanel.Weapon, "Weapon rack: equip and upgrade weapons");
        Item(hall, "GachaMachine", 1, 0.5f, EPanel.Gacha, "Gacha machine: draw weapons with tickets");
        Item(hall, "FusionMachine", -1, 0.5f, EPanel.Fusion, "Fusion machine: fuse three weapons");
        Item(hall, "HeroStatue", -1, 0, EPanel.Hero, "Hero statue: choose and upgrade heroes");
        Item(hall, "MissionBoard", -1, -0.5f, EPanel.DailyMission, "Mission board: daily missions");
        Item(hall, "GiftBox", -0.5f, -1, EPanel.DailyGift, "Gift box: the daily gift");
        for (int zone = 0; zone < 3; zone++)
        {
            // The gate shows locked or open; its teleporter is there only for an unlocked zone.
            GameObject gate = Scenes.Obj("MapGate" + (zone + 1), hall, typeof(SpriteRenderer), typeof(CheckWorldMapLock));
            var check = gate.GetComponent<CheckWorldMapLock>();
            check.img = gate.GetComponent<SpriteRenderer>();
            check.lockSp = Scenes.Art<Sprite>("Gate Locked");
            check.unlockSp = Scenes.Art<Sprite>("Gate Open");
            check.mapId = zone;
            check.teleObj = Item(gate.transform, "Teleporter" + (zone + 1), zone == 0 ? 0 : zone == 1 ? 0.5f : -0.5f, 1,
                EPanel.Map_1 + zone, "Teleporter to zone " + (zone + 1));
        }
        Spot(hall, "Npc", 0, -1, null).AddComponent<PopupWhenInteract>().contentOnShow =
            "Welcome to the Hall! Walk to a machine and tap Interact. The teleporters lead to the zones.";
        Spot(hall, "Sign", 0.5f, -1, null).AddComponent<PopupWhenInteract>().contentOnShow =
            "Clear a zone's last level to open the next zone's teleporter.";
    }

    private static GameObject Item(Transform parent, string name, float x, float y, EPanel panel, string caption)
    {
        GameObject go = Spot(parent, name, x, y, caption);
        var item = go.AddComponent<InteractableItem>();
        item.panel = panel;
        item.highlighObj = go.transform.GetChild(0).gameObject;
        return go;
    }

    // A trigger spot on the ring (item layer: bullets pass through), with a highlight (a caption) that an InteractableItem shows while the player stands in it.
    private static GameObject Spot(Transform parent, string name, float x, float y, string caption)
    {
        GameObject go = Scenes.Obj(name, parent, typeof(SpriteRenderer), typeof(CircleCollider2D));
        go.layer = Scenes.ItemLayer;
        go.transform.position = (Vector3)(new Vector2(x, y).normalized * Ring);
        var trigger = go.GetComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = Reach;
        if (caption != null)
            Scenes.Obj(name + "Highlight", go.transform, typeof(SpriteRenderer), typeof(TextMesh)).GetComponent<TextMesh>().text = caption;
        return go;
    }

    // ------------------------------------------------------------------------------------------
    // The HUD: what the walking player needs (InputManager with its bars and texts, joystick,
    // shoot button swapped for the interact button by InteractBtn, camera, avatar, Preload), the
    // counters with their shop buttons, the offers icon, the hourly gift and the sound switches.
    // ------------------------------------------------------------------------------------------
    private static HourlyGiftManager Hud(GameObject hud, Camera camera)
    {
        Transform t = hud.transform;
        foreach (EResource type in new[] { EResource.Gold, EResource.Diamond, EResource.Exp })
        {
            var counter = Scenes.Text(t, type.ToString()).gameObject.AddComponent<ResourceUI>();
            S(counter, "_type", type);
            if (type != EResource.Exp)
                Btn(t, "Add" + type, "+", counter, nameof(ResourceUI.OpenShop));
        }

        // The combat parts of the HUD are there for the player but not shown in the lobby.
        Transform bars = Hidden(t, "CombatHud");
        var input = hud.AddComponent<InputManager>();
        input.hpSlider = Scenes.UI<Slider>(bars, "HPBar");
        input.armorSlider = Scenes.UI<Slider>(bars, "ArmorBar");
        input.hpTxt = Scenes.Text(bars, "HP");
        input.armorTxt = Scenes.Text(bars, "Armor");
        input.ammoTxt = Scenes.Text(bars, "Ammo");
        input.skillIcon = Scenes.Image(bars, "SkillIcon");
        input.skillCooldownIcon = Scenes.Image(bars, "SkillCooldown");
        input.iconChangeWeapon = Scenes.Image(bars, "NextWeaponIcon");
        input.joystick = Scenes.UI(t, "Joystick", typeof(Image), typeof(Joystick)).GetComponent<Joystick>();
        var interact = hud.AddComponent<InteractBtn>();
        interact.shootBtn = Scenes.Hold(t, "Shoot", input, nameof(InputManager.ShootPress), nameof(InputManager.ShootRelease)).gameObject;
        interact.interactBtn = Btn(t, "Interact", "Interact", interact, nameof(InteractBtn.OnBtnClick)).gameObject;

        var avatar = Scenes.Image(bars, "Avatar").gameObject.AddComponent<AvatarPlayer>();
        var canvasPlay = hud.AddComponent<CanvasGamePlay>();
        canvasPlay.useBtnGroup = new UseItemBtn[0];
        canvasPlay.warningAnim = Scenes.UI<Animator>(bars, "Warning");
        canvasPlay.goldDisplayPos = canvasPlay.expDisplayPos = avatar.transform;

        var follow = camera.gameObject.AddComponent<CameraFollow>();
        follow.maxPos = Scenes.Point(null, "CameraMax", 10f, 10f);
        follow.minPos = Scenes.Point(null, "CameraMin", -10f, -10f);
        follow.focusMask = Scenes.Add<SpriteRenderer>(camera.transform, "FocusMask");
        // The lobby's Preload holds only what the Hall player uses: the status holder ReceiveDebuff puts on it.
        Scenes.Add<Preload>(null, "Preload").contentStatusPrefab = Scenes.StatusPrefab;

        Button hourlyButton = Btn(t, "HourlyGift", null);
        var hourly = hourlyButton.gameObject.AddComponent<HourlyGiftManager>();
        S(hourly, "_everyHour", 4, "_everyMinute", 0, "_highlight", Hint(hourlyButton.transform, "HourlyReady", "ready!"),
            "_countdown", Scenes.Text(hourlyButton.transform, "HourlyCountdown"));
        Scenes.Wire(hourlyButton.onClick, hourly, nameof(HourlyGiftManager.Claim));

        var sound = Scenes.UI<SoundToggleUI>(t, "Sound");
        Button music = Btn(sound.transform, "Music", "Music"), sfx = Btn(sound.transform, "Sfx", "Sfx");
        S(sound, "_musicBtn", music, "_sfxBtn", sfx, "_musicTick", Scenes.Text(music.transform, "MusicTick", "on").gameObject,
            "_sfxTick", Scenes.Text(sfx.transform, "SfxTick", "on").gameObject);
        return hourly;
    }

    // ------------------------------------------------------------------------------------------
    // Reward pop-ups and messages, over the panels.
    // ------------------------------------------------------------------------------------------
    private static void Popups(HourlyGiftManager hourly, DailyGiftManager gift, LevelPickerUI map, InventoryUI inventory)
    {
        Transform popups = Scenes.UI(null, "Popups").transform;
        var resource = Panel<ResourceRewardUI>("ResourceReward", popups);
        Transform t = resource.transform;
        S(resource, "_hourlyGift", hourly, "_dailyGift", gift, "_levelChest", map, "_name", Scenes.Text(t, "RewardName"),
            "_desc", Scenes.Text(t, "RewardDesc"), "_icon", Scenes.Image(t, "RewardIcon"), "_border", Scenes.Image(t, "RewardBorder"),
            "_recieve", Btn(t, "ReceiveReward", "Receive"), "_claimSFX", Scenes.Art<AudioClip>("Claim"));
        foreach (string icon in new[] { "Gold", "Diamond", "Exp", "GoldTicket", "DiamondTicket", "Potion", "Shield", "Freeze" })
            S(resource, "_" + char.ToLowerInvariant(icon[0]) + icon.Substring(1) + "Sprite", Scenes.Art<Sprite>(icon));

        var weapon = Panel<WeaponRewardUI>("WeaponReward", popups);
        t = weapon.transform;
        S(weapon, "_inventory", inventory, "_levelChest", map, "_dailyGift", gift, "_hourlyGift", hourly,
            "_name", Scenes.Text(t, "RewardWeapon"), "_icon", Scenes.Image(t, "RewardWeaponIcon"), "_border", Scenes.Image(t, "RewardWeaponBorder"),
            "_upgrade", Upgrade(t, "RewardStats", false), "_effect", Effects(t, "RewardEffects"),
            "_recieve", Btn(t, "ReceiveWeapon", "Receive"), "_claimSFX", Scenes.Art<AudioClip>("Claim"));

        Scenes.Popup(popups);
    }

    // ------------------------------------------------------------------------------------------
    // Shared shapes
    // ------------------------------------------------------------------------------------------

    /// <summary>Sets serialized fields by name: S(target, "_a", a, "_b", b ...).</summary>
    private static void S(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            Scenes.Set(target, (string)pairs[i], pairs[i + 1]);
    }

    /// <summary>A button; its label Text (if any) is named after it (NAME + "Label"), which the screen shows while the button is off.</summary>
    private static Button Btn(Transform parent, string name, string label, Object target = null, string method = null, object argument = null)
    {
        Button button = target == null ? Scenes.Button(parent, name, label) : Scenes.Button(parent, name, label, target, method, argument);
        if (label != null)
            button.transform.Find("Text").name = name + "Label";
        return button;
    }

    private static Text Label(Button button) => button.transform.Find(button.name + "Label").GetComponent<Text>();

    /// <summary>A Text that starts hidden (overlays, marks, hints).</summary>
    private static GameObject Hint(Transform parent, string name, string text)
    {
        GameObject go = Scenes.Text(parent, name, text).gameObject;
        go.SetActive(false);
        return go;
    }

    /// <summary>A group under a CanvasGroup that starts invisible and lets taps through.</summary>
    private static Transform Hidden(Transform parent, string name)
    {
        Transform group = Scenes.UI(parent, name, typeof(CanvasGroup)).transform;
        PanelClips.Apply(group.GetComponent<CanvasGroup>(), false);
        return group;
    }

    /// <summary>A PanelActive panel (hidden) with the panel's script, under the menu unless given.</summary>
    private static T Panel<T>(string name, Transform parent = null) where T : Component
    {
        return Scenes.Panel(parent ?? menu, name).AddComponent<T>();
    }

    /// <summary>A panel's back button: closes the open panel, then respawns the player if the hero or a weapon changed.</summary>
    private static GameObject Back(Transform parent, string name)
    {
        Button back = Btn(parent, name, "Back", control, nameof(PanelControlUI.SetActive), false);
        Scenes.Wire(back.onClick, spawner, nameof(OnModifyHeroManager.OnBack));
        return back.gameObject;
    }

    /// <summary>Four StatBarUI rows (hero: HP, Armor, Crit, Speed; weapon: Damage, Reload, Ammo, Rate) with an optional upgrade button.</summary>
    private static UpgradeUI Upgrade(Transform parent, string name, bool hero, string button = null)
    {
        var upgrade = Scenes.UI<UpgradeUI>(parent, name);
        Transform t = upgrade.transform;
        string[] stats = hero ? new[] { "HP", "Armor", "Crit", "Speed" } : new[] { "Damage", "Reload", "Ammo", "Rate" };
        S(upgrade, "_sliderData", Scenes.Load<UpgradeSliderData>(hero ? "Config/Hero Upgrade Slider" : "Config/Weapon Upgrade Slider"),
            "_healthBar", Bar(t, stats[0]), "_armorBar", Bar(t, stats[1]), "_critBar", Bar(t, stats[2]), "_speedBar", Bar(t, stats[3]));
        if (button != null)
        {
            Button up = Btn(t, button, "");
            S(upgrade, "_upgrade", up, "_price", Label(up));
        }
        return upgrade;
    }

    private static StatBarUI Bar(Transform parent, string name)
    {
        var bar = Scenes.UI<StatBarUI>(parent, name + "Bar");
        S(bar, "_value", Scenes.Text(bar.transform, name), "_fill", Scenes.Fill(bar.transform, name + "Fill"), "_next", Scenes.Fill(bar.transform, name + "Next"));
        return bar;
    }

    /// <summary>The four passive lines of a weapon, one per rarity.</summary>
    private static WeaponEffectUI Effects(Transform parent, string name)
    {
        var effects = Scenes.UI<WeaponEffectUI>(parent, name);
        Transform t = effects.transform;
        S(effects, "_effects", new object[] { Scenes.Text(t, "Common"), Scenes.Text(t, "Rare"), Scenes.Text(t, "Epic"), Scenes.Text(t, "Legend") });
        return effects;
    }

    /// <summary>A weapon cell on a button object (border = its Image): icon, level, tick, selection and "new" marks.</summary>
    private static CellUI Cell(GameObject go)
    {
        var cell = go.AddComponent<CellUI>();
        Transform t = go.transform;
        S(cell, "_bg", go.GetComponent<Image>(), "_icon", Scenes.Image(t, "Icon"), "_level", Scenes.Text(t, "Level", "0"),
            "_button", go.GetComponent<Button>(), "_tick", Hint(t, "Tick", "✓"), "_info", Hint(t, "Info", "selected"),
            "_new", Hint(t, "New", "new"));
        return cell;
    }

    /// <summary>A mission row: star, description (the row's name) and progress (name + "Progress").</summary>
    private static MissionRowUI Row(Transform parent, string name)
    {
        var row = Scenes.UI<MissionRowUI>(parent, name + "Row");
        Transform t = row.transform;
        S(row, "_star", Scenes.Shown(t, name + "Star"), "_desc", Scenes.Text(t, name), "_value", Scenes.Text(t, name + "Progress"),
            "_anim", row.gameObject.AddComponent<Animation>(), "_spriteData", Scenes.Load<SpriteData>("Config/Mission Star"));
        return row;
    }
}
