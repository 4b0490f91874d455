/*
 * Checks the host's screen text and taps against the game's own UI. One test shows a dialogue box
 * blocking the panel behind it. The other shows a time mission's countdown still running once the
 * camera's focus on the opening gate has ended. Left parses the seconds remaining from the quest
 * text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The host's screen and taps as the game's own UI gives them.</summary>
[Collection("Engine")]
public class HostScreenTests
{
    [Fact]
    public void DialogueBoxLetsOnlyItsOwnButtonsBeTapped()
    {
        Play.Hall();
        int gold = PlayerResources.Instance.Info.Gold;
        string shown = Play.Do("walk 1 0", "tap Interact");
        Assert.Contains("Content: Equip and upgrade your weapons here.", shown);
        // While the dialogue is showing, the panel's buttons are refused and no gold changes
        // hands.
        Assert.StartsWith("no button", HostInput.Do("tap UpgradeWeapon"));
        Assert.StartsWith("no button", HostInput.Do("tap WeaponBack"));
        Assert.Equal(gold, PlayerResources.Instance.Info.Gold);
        Assert.Contains("UpgradeWeapon \"0\"", Play.Do("tap Next", "tap Next"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimeMissionCountsDownThroughTheGateFocus()
    {
        Play.Boot(true);
        PlayerStages.Instance.Mission = Resources.Load<LevelData>("ZoneInfos/Zone 1/Mission 2");
        Play.Load("2");
        Play.Do("tap CloseQuest", "stick 1 0", "wait 1", "stick 0 0", "press Shoot");
        // The gate's collider turns off once the room is cleared; 20 seconds caps the wait, and
        // five seconds of waiting must then take exactly five off the counter.
        Play.Until(() => !Object.FindObjectOfType<GateController>().GetComponent<Collider2D>().enabled, 20f);
        Play.Do("release Shoot", "wait 4");
        Assert.False(CameraFollow.instance.isFocus);
        int left = Left(HostScreen.Show());
        Assert.Equal(left - 5, Left(Play.Do("wait 5")));
        Assert.Empty(EngineHost.Exceptions);
    }

    private static int Left(string screen) => int.Parse(Regex.Match(screen, @"QuestTxt: time : (\d+)").Groups[1].Value);
}
