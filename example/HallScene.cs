using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    /// <summary>Scene 2 "Hall": the lobby, built by <see cref="HallBuilder"/>.</summary>
    private static void BuildHall() => HallBuilder.Build();
}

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
        control = C<PanelControlUI>(menu.gameObject);
        spawner = Scenes.Obj("PlayerSpawner", null).AddComponent<OnModifyHeroManager>();

        World();
        HourlyGiftManager hourly = Hud(hud, camera);
        spawner.playerPrefab = Scenes.PlayerPrefab;
        spawner.currPlayer = Object.Instantiate(Scenes.PlayerPrefab, Vector3.zero, Quaternion.identity);

        InventoryUI inventory = Inventory();
        LevelPickerUI map = MapPanel(inventory);
        DailyGiftManager gift = GiftPanel();
        S(control, "_heroPanel", HeroPanel(), "_weaponPanel", WeaponPanel(inventory), "_levelPanel", map,
            "_gachaPanel", GachaPanel(), "_fusionPanel", FusionPanel(inventory), "_dailyGiftPanel", gift,
            "_dailyMissionPanel", MissionPanel(), "_buttonClip", Scenes.Art<AudioClip>("Button"));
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
            Text counter = Txt(t, type.ToString());
            S(C<ResourceUI>(counter.gameObject), "_type", type);
            if (type != EResource.Exp)
                Btn(t, "Add" + type, "+", counter.GetComponent<ResourceUI>(), nameof(ResourceUI.OpenShop));
        }

        // The combat parts of the HUD are there for the player but not shown in the lobby.
        Transform bars = Scenes.UI(t, "CombatHud", typeof(CanvasGroup)).transform;
        PanelClips.Apply(bars.GetComponent<CanvasGroup>(), false);
        var input = C<InputManager>(hud);
        input.hpSlider = Scenes.UI(bars, "HPBar", typeof(Slider)).GetComponent<Slider>();
        input.armorSlider = Scenes.UI(bars, "ArmorBar", typeof(Slider)).GetComponent<Slider>();
        input.hpTxt = Txt(bars, "HP");
        input.armorTxt = Txt(bars, "Armor");
        input.ammoTxt = Txt(bars, "Ammo");
        input.skillIcon = Img(bars, "SkillIcon");
        input.skillCooldownIcon = Img(bars, "SkillCooldown");
        input.iconChangeWeapon = Img(bars, "NextWeaponIcon");
        input.joystick = Scenes.UI(t, "Joystick", typeof(Image), typeof(Joystick)).GetComponent<Joystick>();
        var interact = C<InteractBtn>(hud);
        interact.shootBtn = Scenes.Hold(t, "Shoot", input, nameof(InputManager.ShootPress), nameof(InputManager.ShootRelease)).gameObject;
        interact.interactBtn = Btn(t, "Interact", "Interact", interact, nameof(InteractBtn.OnBtnClick)).gameObject;

        var avatar = Img(bars, "Avatar").gameObject.AddComponent<AvatarPlayer>();
        var canvasPlay = C<CanvasGamePlay>(hud);
        canvasPlay.useBtnGroup = new UseItemBtn[0];
        canvasPlay.warningAnim = C<Animator>(Scenes.UI(bars, "Warning"));
        canvasPlay.goldDisplayPos = canvasPlay.expDisplayPos = avatar.transform;

        var follow = C<CameraFollow>(camera.gameObject);
        follow.maxPos = Scenes.Obj("CameraMax", null).transform;
        follow.maxPos.position = new Vector3(10f, 10f, 0f);
        follow.minPos = Scenes.Obj("CameraMin", null).transform;
        follow.minPos.position = new Vector3(-10f, -10f, 0f);
        follow.focusMask = Scenes.Obj("FocusMask", camera.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The lobby's Preload holds only what the Hall player uses: the status holder ReceiveDebuff puts on it.
        var preload = Scenes.Obj("Preload", null).AddComponent<Preload>();
        if (statusPrefab == null)
            statusPrefab = Scenes.Prefab("StatusContent");
        preload.contentStatusPrefab = statusPrefab;

        Button hourlyButton = Btn(t, "HourlyGift", null);
        var hourly = C<HourlyGiftManager>(hourlyButton.gameObject);
        S(hourly, "_everyHour", 4, "_everyMinute", 0, "_highlight", Hint(hourlyButton.transform, "HourlyReady", "ready!"),
            "_countdown", Txt(hourlyButton.transform, "HourlyCountdown"));
        Scenes.Wire(hourlyButton.onClick, hourly, nameof(HourlyGiftManager.Claim));

        var sound = C<SoundToggleUI>(Scenes.UI(t, "Sound"));
        Button music = Btn(sound.transform, "Music", "Music"), sfx = Btn(sound.transform, "Sfx", "Sfx");
        S(sound, "_musicBtn", music, "_sfxBtn", sfx, "_musicTick", Txt(music.transform, "MusicTick", "on").gameObject,
            "_sfxTick", Txt(sfx.transform, "SfxTick", "on").gameObject);
        return hourly;
    }

    private static GameObject statusPrefab;

    // ------------------------------------------------------------------------------------------
    // Reward pop-ups and messages, over the panels.
    // ------------------------------------------------------------------------------------------
    private static void Popups(HourlyGiftManager hourly, DailyGiftManager gift, LevelPickerUI map, InventoryUI inventory)
    {
        Transform popups = Scenes.UI(null, "Popups").transform;
        var resource = Panel<ResourceRewardUI>("ResourceReward", popups);
        Transform t = resource.transform;
        S(resource, "_hourlyGift", hourly, "_dailyGift", gift, "_levelChest", map, "_name", Txt(t, "RewardName"),
            "_desc", Txt(t, "RewardDesc"), "_icon", Img(t, "RewardIcon"), "_border", Img(t, "RewardBorder"),
            "_recieve", Btn(t, "ReceiveReward", "Receive"), "_claimSFX", Scenes.Art<AudioClip>("Claim"));
        foreach (string icon in new[] { "Gold", "Diamond", "Exp", "GoldTicket", "DiamondTicket", "Potion", "Shield", "Freeze" })
            S(resource, "_" + char.ToLowerInvariant(icon[0]) + icon.Substring(1) + "Sprite", Scenes.Art<Sprite>(icon));

        var weapon = Panel<WeaponRewardUI>("WeaponReward", popups);
        t = weapon.transform;
        S(weapon, "_inventory", inventory, "_levelChest", map, "_dailyGift", gift, "_hourlyGift", hourly,
            "_name", Txt(t, "RewardWeapon"), "_icon", Img(t, "RewardWeaponIcon"), "_border", Img(t, "RewardWeaponBorder"),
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

    private static T C<T>(GameObject go) where T : Component => go.AddComponent<T>();

    private static Transform Group(Transform parent, string name) => Scenes.UI(parent, name).transform;

    private static Text Txt(Transform parent, string name, string text = "") => Scenes.Text(parent, name, text);

    private static Image Img(Transform parent, string name) => Scenes.Image(parent, name);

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
        GameObject go = Txt(parent, name, text).gameObject;
        go.SetActive(false);
        return go;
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
        var upgrade = C<UpgradeUI>(Group(parent, name).gameObject);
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
        var bar = C<StatBarUI>(Group(parent, name + "Bar").gameObject);
        S(bar, "_value", Txt(bar.transform, name), "_fill", Img(bar.transform, name + "Fill"), "_next", Img(bar.transform, name + "Next"));
        return bar;
    }

    /// <summary>The four passive lines of a weapon, one per rarity.</summary>
    private static WeaponEffectUI Effects(Transform parent, string name)
    {
        var effects = C<WeaponEffectUI>(Group(parent, name).gameObject);
        Transform t = effects.transform;
        S(effects, "_effects", new object[] { Txt(t, "Common"), Txt(t, "Rare"), Txt(t, "Epic"), Txt(t, "Legend") });
        return effects;
    }

    /// <summary>A weapon cell on a button object (border = its Image): icon, level, tick, selection and "new" marks.</summary>
    private static CellUI Cell(GameObject go)
    {
        var cell = C<CellUI>(go);
        Transform t = go.transform;
        S(cell, "_bg", go.GetComponent<Image>(), "_icon", Img(t, "Icon"), "_level", Txt(t, "Level", "0"),
            "_button", go.GetComponent<Button>(), "_tick", Hint(t, "Tick", "✓"), "_info", Hint(t, "Info", "selected"),
            "_new", Hint(t, "New", "new"));
        return cell;
    }

    /// <summary>A mission row: star, description (the row's name) and progress (name + "Progress").</summary>
    private static MissionRowUI Row(Transform parent, string name)
    {
        var row = C<MissionRowUI>(Group(parent, name + "Row").gameObject);
        Transform t = row.transform;
        S(row, "_star", Img(t, name + "Star"), "_desc", Txt(t, name), "_value", Txt(t, name + "Progress"),
            "_anim", C<Animation>(row.gameObject), "_spriteData", Scenes.Load<SpriteData>("Config/Mission Star"));
        return row;
    }
}
