using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The build list and the scenes' contents, built in code as the Unity scenes held them, plus a
/// small toolkit the scene builders share (objects, UI parts, serialized fields, prefabs, art).
/// </summary>
public static partial class Scenes
{
    public const int StartScene = 0;
    public const int StoryScene = 1;
    public const int HallScene = 2;
    public const int LoadingScene = 3;
    public const int TutorialScene = 4;
    public const int FirstLevelScene = 5;
    public const int LevelCount = 15;

    /// <summary>
    /// The build list: 0 start screen (LoadingOnStartGame), 1 intro story, 2 "Hall", 3 loading screen
    /// (LoadingBetweenScenes), 4 "Tutorial", 5..19 the levels "1".."15". LoadingOnStartGame loads
    /// 1 or 2 and LoadingBetweenScenes 3 by index; the rest are loaded by name.
    /// </summary>
    public static void Register()
    {
        RegisterPrefabs();
        EngineHost.RegisterScene(StartScene, "StartGame", BuildStart);
        EngineHost.RegisterScene(StoryScene, "StartGameStory", BuildStory);
        EngineHost.RegisterScene(HallScene, "Hall", HallBuilder.Build);
        EngineHost.RegisterScene(LoadingScene, "Loading", BuildLoading);
        EngineHost.RegisterScene(TutorialScene, "Tutorial", BuildTutorial);
        for (int level = 1; level <= LevelCount; level++)
        {
            int l = level;
            EngineHost.RegisterScene(FirstLevelScene + level - 1, level.ToString(), () => BuildLevel(l));
        }
    }

    // ------------------------------------------------------------------------------------------
    // Scene 0: the start screen. LoadingOnStartGame creates the save singletons, then loads the
    // intro story (first start) or the Hall, driving its loading clip from the load progress.
    // ------------------------------------------------------------------------------------------
    private static void BuildStart()
    {
        Camera();
        GameObject canvas = Canvas("CanvasStart");
        Image(canvas.transform, "Background");
        GameObject loading = UI(canvas.transform, "Loading", typeof(Image), typeof(Animation));
        AnimationClip clip = Art<AnimationClip>("Loading");
        Animation anim = loading.GetComponent<Animation>();
        anim.AddClip(clip, clip.name);
        anim.clip = clip;

        var script = Add<LoadingOnStartGame>(null, "LoadingOnStartGame");
        Set(script, "_loadThreadPriority", ThreadPriority.Low);
        Set(script, "_loadingAnim", anim);
        Set(script, "_loadingClip", clip);
    }

    // ------------------------------------------------------------------------------------------
    // Scene 1: the intro story. StartGameStory plays three acts of dialogue with the startle and
    // "what" reactions and the speech bubbles over Banana and the weapon NPC, then loads "Tutorial".
    // ------------------------------------------------------------------------------------------
    private static void BuildStory()
    {
        Camera();
        GameObject stage = Obj("Story", null);
        Obj("Banana", stage.transform, typeof(SpriteRenderer));
        Obj("NpcWeapon", stage.transform, typeof(SpriteRenderer));
        GameObject startle = Reaction(stage.transform, "Startle", "!");
        GameObject what = Reaction(stage.transform, "What", "?");
        GameObject chatBanana = Reaction(stage.transform, "ChatBanana", "...");
        GameObject chatNpc = Reaction(stage.transform, "ChatNpc", "...");

        DialogueBox();

        var datas = new DialogueData[7];
        for (int i = 0; i < datas.Length; i++)
            datas[i] = Load<DialogueData>("Dialogues/Intro " + (i + 1));

        var story = Add<StartGameStory>(null, "StartGameStory");
        Set(story, "_startle", startle);
        Set(story, "_what", what);
        Set(story, "_chatNpc", chatNpc);
        Set(story, "_chatBanana", chatBanana);
        Set(story, "_datas", datas);
    }

    // A world-space reaction or speech bubble over a character, hidden until the story shows it.
    private static GameObject Reaction(Transform parent, string name, string mark)
    {
        GameObject go = Obj(name, parent, typeof(SpriteRenderer), typeof(TextMesh));
        go.GetComponent<TextMesh>().text = mark;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The dialogue box every story scene holds (intro, Tutorial, Hall, levels): a Canvas
    /// "CanvasDialogue" with DialogueManager, a hidden "DialogueBox" holding one portrait per
    /// ETalker ("PortraitBanana", "PortraitNpcWeapon", each with a "TalkerName" Text), the line Text "Content" and
    /// the "Next" button that goes to the next line; while it shows, its full-screen image catches every other tap.
    /// </summary>
    public static void DialogueBox()
    {
        GameObject canvas = Canvas("CanvasDialogue");
        GameObject box = UI(canvas.transform, "DialogueBox", typeof(Image), typeof(CatchesTaps));
        Button next = Button(box.transform, "Next");
        var talkers = new GameObject[2];
        talkers[(int)ETalker.Banana] = Portrait(box.transform, "PortraitBanana", "Banana");
        talkers[(int)ETalker.NpcWeapon] = Portrait(box.transform, "PortraitNpcWeapon", "NpcWeapon");
        Text content = Text(box.transform, "Content");
        box.SetActive(false);

        DialogueManager dialogue = canvas.AddComponent<DialogueManager>();
        Set(dialogue, "_box", box);
        Set(dialogue, "_content", content);
        Set(dialogue, "_next", next);
        Set(dialogue, "_talkers", talkers);
    }

    private static GameObject Portrait(Transform parent, string name, string label)
    {
        GameObject go = Image(parent, name).gameObject;
        Text(go.transform, "TalkerName", label);
        go.SetActive(false);
        return go;
    }

    // ------------------------------------------------------------------------------------------
    // Scene 3: the loading screen between scenes: random background, progress bar, then the
    // requested scene.
    // ------------------------------------------------------------------------------------------
    private static void BuildLoading()
    {
        Camera();
        GameObject canvas = Canvas("CanvasLoading");
        Image bg = Image(canvas.transform, "Background");
        Image bar = Fill(canvas.transform, "Progress");
        Text(canvas.transform, "LoadingTxt", "Loading...");

        var script = Add<LoadingBetweenScenes>(null, "LoadingBetweenScenes");
        Set(script, "_loadThreadPriority", ThreadPriority.Low);
        Set(script, "_progress", bar);
        Set(script, "_bgImage", bg);
        Set(script, "_bgSprites", new[] { Art<Sprite>("LoadingBg1"), Art<Sprite>("LoadingBg2"), Art<Sprite>("LoadingBg3") });
    }

    // ==========================================================================================
    // Toolkit for scene builders
    // ==========================================================================================

    /// <summary>A scene object named <paramref name="name"/> under <paramref name="parent"/> (null: a root) with these components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        return Place(new GameObject(name), parent, components);
    }

    // Parents first, so that a prefab's child gets no messages from the components added to it.
    private static GameObject Place(GameObject go, Transform parent, Type[] components)
    {
        if (parent != null)
            go.transform.SetParent(parent, false);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>A child object with one component, returned.</summary>
    public static T Add<T>(Transform parent, string name) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>A UI object (RectTransform) under parent with these components.</summary>
    public static GameObject UI(Transform parent, string name, params Type[] components)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, components);
    }

    /// <summary>A UI child with one component, returned.</summary>
    public static T UI<T>(Transform parent, string name) where T : Component
    {
        return UI(parent, name, typeof(T)).GetComponent<T>();
    }

    /// <summary>An empty object placed at (x, y): a position the game reads (camera bounds, spawn points).</summary>
    public static Transform Point(Transform parent, string name, float x, float y)
    {
        Transform t = Obj(name, parent).transform;
        t.position = new Vector3(x, y, 0f);
        return t;
    }

    /// <summary>A root (or child) UI Canvas; the screen lists each active Canvas as an open panel.</summary>
    public static GameObject Canvas(string name, Transform parent = null)
    {
        return UI(parent, name, typeof(Canvas));
    }

    /// <summary>The main camera (tag MainCamera) that Camera.main finds.</summary>
    public static Camera Camera()
    {
        GameObject go = Obj("Main Camera", null, typeof(Camera));
        go.tag = "MainCamera";
        return go.GetComponent<Camera>();
    }

    /// <summary>A Text under parent.</summary>
    public static Text Text(Transform parent, string name, string text = "")
    {
        Text t = UI(parent, name, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An Image under parent, with a blank placeholder sprite named like the object.</summary>
    public static Image Image(Transform parent, string name)
    {
        Image image = UI(parent, name, typeof(Image)).GetComponent<Image>();
        image.sprite = Art<Sprite>(name);
        return image;
    }

    /// <summary>An Image the screen shows by its sprite's name (ShownSprite marker): a star on or off.</summary>
    public static Image Shown(Transform parent, string name)
    {
        Image image = Image(parent, name);
        image.gameObject.AddComponent<ShownSprite>();
        return image;
    }

    /// <summary>An Image the screen shows as a bar (FilledImage marker), starting empty.</summary>
    public static Image Fill(Transform parent, string name)
    {
        Image image = Image(parent, name);
        image.gameObject.AddComponent<FilledImage>();
        image.fillAmount = 0f;
        return image;
    }

    /// <summary>
    /// A Button (with its Image) named <paramref name="name"/> under parent, with a child Text "Text"
    /// holding the label (none if label is null).
    /// </summary>
    public static Button Button(Transform parent, string name, string label = null)
    {
        GameObject go = UI(parent, name, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = Art<Sprite>(name);
        if (label != null)
            Text(go.transform, "Text", label);
        return go.GetComponent<Button>();
    }

    /// <summary>
    /// A Button whose OnClick calls target.method(argument) as an inspector-wired (persistent) call:
    /// kept in the serialized data, so Instantiate of a prefab points it at the copy.
    /// </summary>
    public static Button Button(Transform parent, string name, string label, UnityEngine.Object target, string method, object argument = null)
    {
        Button button = Button(parent, name, label);
        Wire(button.onClick, target, method, argument);
        return button;
    }

    /// <summary>Adds an inspector-wired call target.method(argument) to a UnityEvent (Button.onClick, EventTrigger entry, UnityEvent field).</summary>
    public static void Wire(UnityEventBase unityEvent, UnityEngine.Object target, string method, object argument = null)
    {
        unityEvent.AddPersistentListener(target, method, argument);
    }

    /// <summary>
    /// A hold button: an Image with an EventTrigger whose PointerDown entry calls
    /// target.pressMethod and PointerUp entry target.releaseMethod (e.g. InputManager ShootPress /
    /// ShootRelease). `press NAME` / `release NAME` send those pointer events.
    /// </summary>
    public static EventTrigger Hold(Transform parent, string name, UnityEngine.Object target, string pressMethod, string releaseMethod)
    {
        GameObject go = UI(parent, name, typeof(Image), typeof(EventTrigger));
        go.GetComponent<Image>().sprite = Art<Sprite>(name);
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        Trigger(trigger, EventTriggerType.PointerDown, target, pressMethod);
        Trigger(trigger, EventTriggerType.PointerUp, target, releaseMethod);
        return trigger;
    }

    /// <summary>Adds an EventTrigger entry (PointerDown, PointerUp, PointerClick) calling target.method(argument).</summary>
    public static void Trigger(EventTrigger trigger, EventTriggerType type, UnityEngine.Object target, string method, object argument = null)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        Wire(entry.callback, target, method, argument);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// A panel the game opens and closes with PanelActive (Show/Hide animator triggers): a UI object
    /// with Image, CanvasGroup, an Animator whose Show/Hide clips end with the panel shown or hidden
    /// (PanelClips sets the CanvasGroup as the clips' curves do), and PanelActive. A hidden panel is
    /// not on screen and takes no taps; every panel starts hidden. Add the panel's own script to the returned object.
    /// </summary>
    public static GameObject Panel(Transform parent, string name)
    {
        GameObject go = UI(parent, name, typeof(Image), typeof(CanvasGroup), typeof(Animator), typeof(PanelClips), typeof(PanelActive));
        go.GetComponent<Image>().sprite = Art<Sprite>(name);
        var controller = Art<RuntimeAnimatorController>("Panel");
        controller.AddClipEvent("Show", nameof(PanelClips.OnPanelShown), 0f);
        controller.AddClipEvent("Hide", nameof(PanelClips.OnPanelHidden), 0f);
        // The Show state plays the panel's sound (the game's PlaySound state behaviour).
        var sound = ScriptableObject.CreateInstance<PlaySound>();
        Set(sound, "_clip", Art<AudioClip>("PanelShow"));
        controller.AddStateBehaviour("Show", sound);
        go.GetComponent<Animator>().runtimeAnimatorController = controller;
        PanelClips.Apply(go.GetComponent<CanvasGroup>(), false);
        return go;
    }

    /// <summary>The game's message box (PopupMessages) with its Yes and No buttons.</summary>
    public static PopupMessages Popup(Transform parent)
    {
        var popup = Panel(parent, "PopupMessages").AddComponent<PopupMessages>();
        Transform t = popup.transform;
        Set(popup, "_messages", Text(t, "Message"));
        Set(popup, "_btnYes", Button(t, "Yes", "Yes"));
        Set(popup, "_btnNo", Button(t, "No", "No"));
        return popup;
    }

    /// <summary>
    /// Sets a serialized field (public or [SerializeField], any access, declared in the type or a
    /// base) by name: the scene's saved value. A sequence (object[], a list, a query) given for an
    /// array or List&lt;T&gt; field becomes one of the field's type.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(field, flags);
            if (fi != null)
            {
                fi.SetValue(target, Convert(value, fi.FieldType));
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    private static object Convert(object value, Type type)
    {
        if (type.IsInstanceOfType(value) || !(value is System.Collections.IEnumerable items))
            return value;
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
        foreach (object item in items)
            list.Add(item);
        if (!type.IsArray)
            return list;
        Array array = Array.CreateInstance(element, list.Count);
        list.CopyTo(array, 0);
        return array;
    }

    /// <summary>A prefab asset (not in any scene, gets no messages, survives loads) with these components.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        return Place(EngineHost.NewPrefab(name), null, components);
    }

    /// <summary>A child object inside a prefab (or any object) with these components.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        return Obj(name, parent.transform, components);
    }

    /// <summary>Makes Resources.Load(path) return this asset (a host-built prefab).</summary>
    public static void RegisterPrefab(string path, UnityEngine.Object asset)
    {
        EngineHost.RegisterAsset(path, asset);
    }

    /// <summary>A Resources asset (null when missing).</summary>
    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    /// <summary>A TextAsset holding a text table file shipped in the output's Data folder.</summary>
    public static TextAsset Table(string relativePath)
    {
        string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Data", relativePath);
        var asset = new TextAsset(System.IO.File.ReadAllText(path));
        asset.name = System.IO.Path.GetFileNameWithoutExtension(relativePath);
        return asset;
    }

    /// <summary>A blank art placeholder (Sprite, AudioClip, AnimationClip, Material...) with this name.</summary>
    public static T Art<T>(string name) where T : UnityEngine.Object
    {
        var art = (T)Activator.CreateInstance(typeof(T), true);
        art.name = name;
        return art;
    }
}
