using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Start of the scene and level tests: a clean engine, the host's build list, game statics reset.</summary>
internal static class Play
{
    // LoadingOnStartGame and LoadingBetweenScenes keep static flags that only an app restart clears.
    public static string Boot(bool tutorialDone)
    {
        string dir = TestEnv.Fresh();
        if (tutorialDone)
            PlayerPrefs.SetInt("Tutorial", 1);
        Static(typeof(LoadingOnStartGame), "_firstLoad", true);
        Static(typeof(LoadingOnStartGame), "_isLoaded", false);
        Static(typeof(LoadingOnStartGame), "_sceneToLoad", 1);
        Static(typeof(LoadingBetweenScenes), "_isLoaded", false);
        Static(typeof(BundleManager), "_comebackHall", 0);
        Scenes.Register();
        return dir;
    }

    /// <summary>A fresh save with the tutorial done, started as the host starts it: the Hall with its wallet counters.</summary>
    public static string Hall(System.Action<string> before = null)
    {
        string dir = Boot(true);
        before?.Invoke(dir);
        HostInput.Start();
        string hall = HostInput.Do("wait 5");
        Assert.Equal("Hall", Scene);
        ResourceInfo wallet = PlayerResources.Instance.Info;
        Assert.Contains("Gold: " + wallet.Gold + "\n", hall);
        Assert.Contains("Diamond: " + wallet.Diamond + "\n", hall);
        Assert.Contains("Exp: " + wallet.Exp + "\n", hall);
        return dir;
    }

    /// <summary>Loads a level scene (the save as it is) and returns the player's health.</summary>
    public static PlayerHp Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Run(0.5f);
        return PlayerInfo.instance.myHp;
    }

    public static PlayerHp Level(string scene)
    {
        Boot(true);
        return Load(scene);
    }

    /// <summary>Level 1: past the story point into room 1, where two melee enemies spawn; the stick let go.</summary>
    public static readonly string[] IntoRoom = { "tap CloseQuest", "stick 1 0", "wait 0.5", "tap Next", "wait 1.5", "stick 0 0" };

    /// <summary>Runs typed lines ("walk X Y" = stick, 0.9 s, let go); the host must take each. Returns the last screen.</summary>
    public static string Do(params string[] lines)
    {
        string shown = "";
        foreach (string line in lines)
        {
            string[] typed = line.StartsWith("walk ") ? new[] { "stick " + line.Substring(5), "wait 0.9", "stick 0 0" } : new[] { line };
            foreach (string one in typed)
                Assert.False((shown = HostInput.Do(one)).StartsWith("no "), one + ": " + shown);
        }
        return shown;
    }

    /// <summary>Adds a weapon to the inventory and carries it in the slot, as the weapon panel's Equip does.</summary>
    public static void Carry(string weapon, int slot)
    {
        PlayerWeapons weapons = PlayerWeapons.Instance;
        WeaponInfo info = weapons.AddWeapon(weapon, ERare.COMMON);
        weapons.CarryWeapon(slot, weapons.GetWeaponData(info));
        weapons.EquipWeapon(slot, weapons.Infos.IndexOf(info));
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static IEnumerable<T> All<T>() where T : Component =>
        EngineHost.AllGameObjects().Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();

    /// <summary>Steps frames until done holds (at most the given game-independent seconds).</summary>
    public static void Until(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / EngineHost.FrameTime && !done(); i++)
            EngineHost.Step();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    public static GameObject Named(string name) => EngineHost.AllGameObjects().First(g => g.name == name);

    private static void Static(System.Type type, string field, object value) =>
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
}

/// <summary>Each scene started through the host's own builder.</summary>
[Collection("Engine")]
public class SceneTests
{
    [Fact]
    public void StartScreenSendsAFirstStartToTheIntroStory()
    {
        Play.Boot(false);
        Assert.Contains("[CanvasStart]", HostInput.Start());
        Play.Do("wait 3");
        Assert.Equal("StartGameStory", Play.Scene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void IntroStoryTellsItsThreeActsThenLoadsTheTutorial()
    {
        Play.Boot(false);
        SceneManager.LoadScene(Scenes.StoryScene);
        Assert.Contains("Content: What a quiet morning", Play.Do("wait 3.1"));
        Assert.Contains("Startle: !", Play.Do("tap Next", "tap Next"));
        Assert.Contains("What: ?", Play.Do("wait 3", "tap Next"));
        Play.Do("wait 3", "tap Next", "tap Next", "tap Next", "tap Next");
        Assert.Equal("Loading", Play.Scene);
        Play.Do("wait 6");
        Assert.Equal("Tutorial", Play.Scene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LoadingScreenFillsItsBarThenOpensTheRequestedScene()
    {
        Play.Boot(true);
        LoadingBetweenScenes.LoadScene("Hall");
        LoadingBetweenScenes.LoadScene("1"); // dropped: a load is in flight
        Assert.Contains("Progress: 0%", Play.Do("wait 1.5"));
        Assert.Equal("Loading", Play.Scene);
        Assert.Contains("Progress: 100%", Play.Do("wait 1.5"));
        Play.Do("wait 2");
        Assert.Equal("Hall", Play.Scene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LevelSceneBuildsItsRoomsAndThePlayerFromTheWaveTableAndHero()
    {
        PlayerHp hp = Play.Level("2");
        MapManager map = Object.FindObjectOfType<MapManager>();
        Assert.Equal(2, map.rooms.Length);
        Assert.All(map.rooms, r => Assert.True(r.gate.GetComponent<Collider2D>().enabled));
        Assert.Empty(Play.All<EnemyHP>());
        Assert.Equal(120f, hp.maxHp);
        Assert.Contains("ArmorTxt: 30 / 30", HostInput.Do("screen"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
