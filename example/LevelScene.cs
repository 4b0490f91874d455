using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The play scenes: "Tutorial" and the levels "1".."15". Each is a strip along x: the start area
/// at 0, then one 14-unit room per room of the wave table (its trigger at +4, spawn area +6..+12,
/// gate at +14), then the end teleporter. Rooms close with their gate, which opens when the last
/// wave dies. The HUD, end panels and managers are the same in every play scene.
/// </summary>
public static partial class Scenes
{
    private const float RoomWidth = 14f;

    /// <summary>The HUD controls of a play scene (the tutorial shows them one by one).</summary>
    private sealed class Hud
    {
        public GameObject joystick, items;
        public EventTrigger shoot;
        public Button skill, swap;
        public UseItemBtn[] itemButtons;
    }

    /// <summary>
    /// Scene "Tutorial": the training ground. Tutorial hides the HUD and shows it step by step;
    /// walking into the zone before the dummy wakes it (TutorialByHp), whose HP steps lead through
    /// fire, skill, item and swap. Its death saves "Tutorial" = 1 and leaves the teleporter that
    /// ends the level (win panel, then "WorldMap" to the Hall).
    /// </summary>
    private static void BuildTutorial()
    {
        Hud hud = PlayScene(1, false);
        GameObject dummyObj = UnityEngine.Object.Instantiate(dummy, new Vector3(9f, 0f, 0f), Quaternion.identity);
        dummyObj.name = "Dummy";
        dummyObj.SetActive(false);
        var zone = Zone("DummyZone", 4f, new Vector2(1f, 10f), typeof(OntriggerEnterEvent));
        var wake = zone.GetComponent<OntriggerEnterEvent>().act = new UnityEngine.Events.UnityEvent();
        Wire(wake, dummyObj, "SetActive", true);

        GameObject canvas = Canvas("CanvasTutorial");
        string[] hints = { "Move", "Use the joystick to walk", "Fire", "Hold Shoot to fire", "Skill", "Tap Skill",
            "Item", "Tap an item to use it", "Swap", "Tap ChangeWeapon to swap weapons" };
        var hint = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            hint[i] = Text(canvas.transform, "Hint" + hints[2 * i], hints[2 * i + 1]).gameObject;
            hint[i].SetActive(false);
        }
        var tutorial = Add<Tutorial>(null, "Tutorial");
        Set(tutorial, "_move", hint[0]);
        Set(tutorial, "_fire", hint[1]);
        Set(tutorial, "_skill", hint[2]);
        Set(tutorial, "_item", hint[3]);
        Set(tutorial, "_swap", hint[4]);
        Set(tutorial, "_buttons", new[] { hud.joystick, hud.shoot.gameObject, hud.skill.gameObject, hud.items, hud.swap.gameObject });
        Set(tutorial, "tutorialDialogDatas", new[] { 1, 2, 3 }.Select(i => Load<DialogueData>("Dialogues/Tutorial " + i)));

        // Each HUD control also completes its hint step (inspector-wired next to its own call).
        Trigger(hud.joystick.AddComponent<EventTrigger>(), EventTriggerType.PointerDown, tutorial, "Complete", 1);
        Trigger(hud.shoot, EventTriggerType.PointerDown, tutorial, "Complete", 2);
        Wire(hud.skill.onClick, tutorial, "Complete", 3);
        foreach (UseItemBtn item in hud.itemButtons)
            Wire(item.GetComponent<Button>().onClick, tutorial, "Complete", 4);
        Wire(hud.swap.onClick, tutorial, "Complete", 5);
    }

    /// <summary>Scenes "1".."15": the level's rooms from its wave table (Data/Levels/N.csv).</summary>
    private static void BuildLevel(int level)
    {
        TextAsset waves = Table("Levels/" + level + ".csv");
        string[] rows = waves.text.Trim().Split('\n');
        int roomCount = int.Parse(rows[rows.Length - 1].Split(',')[0]);
        PlayScene(roomCount, true);

        var map = Add<MapManager>(null, "MapManager");
        map.mapId = level;
        map.dataInMap = waves;
        map.rooms = new RoomManager[roomCount];
        GameObject end = UnityEngine.Object.Instantiate(teleporter, new Vector3(RoomWidth * roomCount + 3f, 0f, 0f), Quaternion.identity);
        end.name = "Teleporter";
        for (int k = 0; k < roomCount; k++)
        {
            float x0 = RoomWidth * k;
            var room = Add<RoomManager>(null, "Room " + (k + 1));
            room.transform.position = new Vector3(x0 + 9f, 0f, 0f);
            GameObject trigger = Zone("Trigger " + (k + 1), x0 + 4f, new Vector2(1f, 10f), typeof(TriggerRoom));
            trigger.GetComponent<TriggerRoom>().myRoom = room;
            trigger.transform.SetParent(room.transform, true);
            room.allTrigger = new Collider2D[] { trigger.GetComponent<Collider2D>() };
            var area = Add<SpawnPosition>(room.transform, "SpawnArea");
            area.tf = new[] { Point(area.transform, "From", x0 + 6f, -3f), Point(area.transform, "To", x0 + 12f, 3f) };
            room.spawnPosGroup = new[] { area };
            room.gate = Gate(room.transform, x0 + RoomWidth);
            map.rooms[k] = room;
            if (k == 0)
                map.firstStoryObj = trigger;
            else
                map.rooms[k - 1].nextStoryObject = trigger;
        }
        map.rooms[roomCount - 1].nextStoryObject = end;

        if (level % 5 == 0)
        {
            // The zone's boss splits into parts that merge back (SplitSkill on the boss).
            var split = Add<SplitSkillManager>(null, "SplitSkillManager");
            float cx = RoomWidth * (roomCount - 1) + 9f;
            split.transform.position = new Vector3(cx, 0f, 0f);
            split.numberOfSplit = 3;
            split.enemySplitedPrefab = bossPart;
            split.bossPrefab = enemyPrefabs[3];
            split.allSpawnPos = new[] { Point(split.transform, "Part1", cx - 2f, 2f), Point(split.transform, "Part2", cx + 2f, 2f), Point(split.transform, "Part3", cx, -2f) };
        }
        if (level % 5 == 1)
        {
            // The zone's story point, on the way to the first room.
            GameObject story = Zone("Story", 2f, new Vector2(1f, 10f), typeof(SpriteRenderer), typeof(TriggerStory));
            story.GetComponent<TriggerStory>().Also(s =>
            {
                s.dialogDatas = new[] { Load<DialogueData>("Dialogues/Story") };
                s.isOnTriggerActive = true;
                s.eventOnEnd = new UnityEngine.Events.UnityEvent();
            });
            map.firstStoryObj = story;
        }
        if (level % 5 == 3)
            UnityEngine.Object.Instantiate(spike, new Vector3(2f, -2f, 0f), Quaternion.identity).name = "Spike Trap";
        if (level % 5 == 4)
            Zone("Secret", 1.5f, new Vector2(0.6f, 0.6f), typeof(SpriteRenderer), typeof(SecretItem)).transform.position = new Vector3(1.5f, 2f, 0f);
    }

    /// <summary>
    /// What every play scene holds: camera with CameraFollow, AstarPath, Preload, GamePlayManager,
    /// UseItemManager, DisplayDamageManager with its pools, the dialogue box, the story arrow, the
    /// ground (walls round the strip), the HUD, the end panels and
    /// the player (PlayerPrefab) at the start.
    /// </summary>
    private static Hud PlayScene(int rooms, bool quests)
    {
        Camera cam = Camera();
        cam.transform.position = new Vector3(0f, 0f, -100f);
        var follow = cam.gameObject.AddComponent<CameraFollow>();
        follow.m_DampTime = 0.1f;
        follow.focusMask = Add<SpriteRenderer>(cam.transform, "FocusMask");
        follow.minPos = Point(null, "CameraMin", -10f, -10f);
        follow.maxPos = Point(null, "CameraMax", RoomWidth * rooms + 10f, 10f);
        Obj("AstarPath", null, typeof(AstarPath));
        Preload();
        var play = Add<GamePlayManager>(null, "GamePlayManager");
        Obj("UseItemManager", null, typeof(UseItemManager));
        DamageNumbers();
        DialogueBox();
        var arrow = Obj("StoryArrow", null, typeof(SpriteRenderer), typeof(ShownSprite), typeof(ArrowToStory)).GetComponent<ArrowToStory>();
        arrow.spRen = arrow.GetComponent<SpriteRenderer>();
        arrow.spRen.sprite = Art<Sprite>("Story Arrow");

        // Ground: walls round the strip.
        float length = RoomWidth * rooms + 6f;
        Wall("WallTop", length / 2f - 2f, 5.5f, length + 6f, 1f);
        Wall("WallBottom", length / 2f - 2f, -5.5f, length + 6f, 1f);
        Wall("WallLeft", -4f, 0f, 1f, 12f);
        Wall("WallRight", length + 1f, 0f, 1f, 12f);

        // HUD (CanvasGamePlay): the in-game panel with the controls, counters and stage missions.
        GameObject canvas = Canvas("CanvasGamePlay");
        var gamePlay = canvas.AddComponent<CanvasGamePlay>();
        GameObject inGame = UI(canvas.transform, "InGame");
        var input = inGame.AddComponent<InputManager>();
        Image(inGame.transform, "Avatar").gameObject.AddComponent<AvatarPlayer>();
        input.hpSlider = UI<Slider>(inGame.transform, "HpBar");
        input.armorSlider = UI<Slider>(inGame.transform, "ArmorBar");
        input.hpTxt = Text(inGame.transform, "HpTxt");
        input.armorTxt = Text(inGame.transform, "ArmorTxt");
        input.ammoTxt = Text(inGame.transform, "AmmoTxt");
        var hud = new Hud();
        hud.joystick = UI(inGame.transform, "Joystick", typeof(Image), typeof(Joystick));
        input.joystick = hud.joystick.GetComponent<Joystick>();
        hud.shoot = Hold(inGame.transform, "Shoot", input, nameof(InputManager.ShootPress), nameof(InputManager.ShootRelease));
        hud.skill = Button(inGame.transform, "Skill", null, input, nameof(InputManager.ActiveSkill));
        input.skillIcon = Image(hud.skill.transform, "SkillIcon");
        input.skillCooldownIcon = Fill(hud.skill.transform, "SkillCooldown");
        hud.swap = Button(inGame.transform, "ChangeWeapon", null, input, nameof(InputManager.ChangeWeapon));
        input.iconChangeWeapon = Image(hud.swap.transform, "NextWeaponIcon");
        hud.items = UI(inGame.transform, "Items");
        hud.itemButtons = new UseItemBtn[3];
        foreach (EItem item in Enum.GetValues(typeof(EItem)))
        {
            Button button = Button(hud.items.transform, item.ToString());
            button.transform.position = new Vector3(1000f + 80f * (int)item, 80f, 0f);
            var use = button.gameObject.AddComponent<UseItemBtn>();
            Wire(button.onClick, use, nameof(UseItemBtn.ClickItem));
            use.myItem = item;
            use.amountTxt = Text(button.transform, "Amount");
            use.coolDown = 5f;
            use.coolDownImg = Fill(button.transform, item + "Cooldown");
            use.effectOnAdd = Add<ParticleSystem>(button.transform, "Burst");
            hud.itemButtons[(int)item] = use;
        }
        gamePlay.useBtnGroup = hud.itemButtons;
        gamePlay.goldDisplayPos = Counter(inGame.transform, "GoldTxt", EResource.Gold, 100f);
        gamePlay.expDisplayPos = Counter(inGame.transform, "ExpTxt", EResource.Exp, 250f);
        gamePlay.warningAnim = Add<Animator>(canvas.transform, "Warning");
        var interact = Add<InteractBtn>(inGame.transform, "InteractBtn");
        interact.shootBtn = hud.shoot.gameObject;
        interact.interactBtn = Button(inGame.transform, "Interact", "Talk", interact, nameof(InteractBtn.OnBtnClick)).gameObject;
        // The tracker sits outside the HUD, which a camera focus switches off (ending its countdown); its rows stay in the HUD.
        var tracker = Add<TrackerManager>(null, "TrackerManager");
        for (int i = 0; i < 3; i++)
        {
            var row = Add<TrackEntity>(inGame.transform, "Quest" + (i + 1));
            row.trackTxt = Text(row.transform, "QuestTxt");
            row.starImg = Shown(row.transform, "QuestStar");
            row.starImg.sprite = Art<Sprite>("Star Empty");
            tracker.trackEntities.Add(row);
        }
        if (quests)
            Quests(canvas.transform);

        PanelEndGame end = EndPanels(inGame, tracker);
        Button(inGame.transform, "Pause", "II", end, nameof(PanelEndGame.PauseGame), true);
        Popup(Canvas("CanvasPopup").transform);

        play.player = UnityEngine.Object.Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
        play.player.name = "Player";
        return hud;
    }

    /// <summary>
    /// The end panels (PanelEndGame.allPanel): 0 win (stage, mission stars, double-coin ad,
    /// "WorldMap", "Replay"), 1 lose ("WorldMap", "Replay"), 2 continue (ContinuePopup countdown,
    /// "Yes" watches an ad to revive, "No"), 3 pause ("Resume", "WorldMap").
    /// </summary>
    private static PanelEndGame EndPanels(GameObject inGame, TrackerManager tracker)
    {
        var end = UI<PanelEndGame>(null, "EndGame");
        end.ingamepanel = inGame;
        end.trackManager = tracker;
        GameObject win = Canvas("PanelWin", end.transform), lose = Canvas("PanelLose", end.transform);
        GameObject more = Canvas("PanelContinue", end.transform), pause = Canvas("PanelPause", end.transform);
        end.allPanel = new[] { win, lose, more, pause };
        end.levelTxt = Text(win.transform, "LevelTxt");
        end.allTask = new TaskDisplay[3];
        for (int i = 0; i < 3; i++)
        {
            var task = UI<TaskDisplay>(win.transform, "Task" + (i + 1));
            task.starImg = Shown(task.transform, "TaskStar");
            task.trackTxt = Text(task.transform, "TaskTxt");
            end.allTask[i] = task;
        }
        end.diamondTxt = Text(win.transform, "DiamondTxt");
        var coins = UI<RewardDoubleCoin>(win.transform, "DoubleCoin");
        coins.coinTxt = new[] { Text(coins.transform, "CoinTxt") };
        coins.activeBtn = Button(coins.transform, "WatchAds", "x2 coins", coins, nameof(RewardDoubleCoin.WatchAdsClick)).gameObject;
        coins.inActive = Button(coins.transform, "AdsInactive", "x2 coins", coins, nameof(RewardDoubleCoin.ClickAdsInActive)).gameObject;
        Text(lose.transform, "LoseTxt", "You died");
        foreach (GameObject panel in new[] { win, lose })
        {
            Button(panel.transform, "WorldMap", "Map", end, nameof(PanelEndGame.BtnWorldMap));
            Button(panel.transform, "Replay", "Replay", end, nameof(PanelEndGame.ReloadBtn));
        }
        var popup = more.AddComponent<ContinuePopup>();
        popup.maxCountRevive = 1;
        popup.txtCountDown = Text(more.transform, "CountDown");
        Text(more.transform, "ContinueTxt", "Continue?");
        Button(more.transform, "Yes", "Watch ad", popup, nameof(ContinuePopup.BtnYes));
        Button(more.transform, "No", "No", popup, nameof(ContinuePopup.BtnNo));
        end.continueScript = popup;
        Button(pause.transform, "Resume", "Resume", end, nameof(PanelEndGame.PauseGame), false);
        Button(pause.transform, "WorldMap", "Map", end, nameof(PanelEndGame.BtnWorldMap));
        foreach (GameObject panel in end.allPanel)
            panel.SetActive(false);
        return end;
    }

    // The stage's missions shown at the start (ShowQuestInGame → LevelMissionUI), closed by "CloseQuest".
    private static void Quests(Transform canvas)
    {
        GameObject panel = Panel(canvas, "PanelQuest");
        var rows = new MissionRowUI[3];
        for (int i = 0; i < 3; i++)
        {
            rows[i] = UI(panel.transform, "Mission" + (i + 1), typeof(Animation), typeof(MissionRowUI)).GetComponent<MissionRowUI>();
            Set(rows[i], "_star", Shown(rows[i].transform, "MissionStar"));
            Set(rows[i], "_desc", Text(rows[i].transform, "MissionDesc"));
            Set(rows[i], "_value", Text(rows[i].transform, "MissionValue"));
            Set(rows[i], "_anim", rows[i].GetComponent<Animation>());
            Set(rows[i], "_spriteData", Load<SpriteData>("Config/Mission Star"));
        }
        var ui = panel.AddComponent<LevelMissionUI>();
        Set(ui, "_rows", rows);
        var show = panel.AddComponent<ShowQuestInGame>();
        show.levelMissionUI = ui;
        show.panel = panel.GetComponent<PanelActive>();
        show.levelTxt = Text(panel.transform, "StageTxt");
        Button(panel.transform, "CloseQuest", "OK", show.panel, nameof(PanelActive.SetActive), false);
    }

    private static Transform Counter(Transform parent, string name, EResource resource, float x)
    {
        Text text = Text(parent, name, "0");
        text.transform.position = new Vector3(x, 680f, 0f);
        var counter = text.gameObject.AddComponent<AutoUpdateGoldAquire>();
        counter.resourceAquireTxt = text;
        counter.resource = resource;
        return text.transform;
    }

    // A trigger strip across the ground at x (rooms, story points, the dummy's zone).
    private static GameObject Zone(string name, float x, Vector2 size, params Type[] parts)
    {
        GameObject go = Obj(name, null, typeof(BoxCollider2D));
        go.transform.position = new Vector3(x, 0f, 0f);
        go.GetComponent<BoxCollider2D>().Also(c => { c.isTrigger = true; c.size = size; });
        foreach (Type part in parts)
            go.AddComponent(part);
        return go;
    }

    private static void Wall(string name, float x, float y, float w, float h)
    {
        GameObject go = Obj(name, null, typeof(BoxCollider2D));
        go.layer = WallLayer;
        go.transform.position = new Vector3(x, y, 0f);
        go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    // A room's gate across the strip: GateController with its skins, solid blocker and "Open" animator.
    private static GameObject Gate(Transform room, float x)
    {
        GameObject gate = Obj("Gate", room, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(GateController));
        gate.layer = WallLayer;
        gate.transform.position = new Vector3(x, 0f, 0f);
        gate.GetComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
        var controller = gate.GetComponent<GateController>();
        Set(controller, "_renderer", gate.GetComponent<SpriteRenderer>());
        Set(controller, "_white", Art<Sprite>("Gate White"));
        Set(controller, "_blue", Art<Sprite>("Gate Blue"));
        Set(controller, "_violet", Art<Sprite>("Gate Violet"));
        Set(controller, "_blocker", gate.GetComponent<BoxCollider2D>());
        Set(controller, "_animator", gate.GetComponent<Animator>());
        return gate;
    }
}
