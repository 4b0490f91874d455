/*
 * Drives the Hall through scripted input and checks the zone map's Play button and star effect.
 * The map first opened with Level2 tapped shows no Play button, but reopening it after walking
 * away and back does. After level 1 is played, returning to the map shows its first star off, then
 * on a second later.
 */
using UnityEngine;
using Xunit;

/// <summary>The zone map's Play button and its star effect, in the Hall the host builds.</summary>
[Collection("Engine")]
public class LevelPickerTests
{
    [Fact]
    public void ReopenedMapOffersPlayAndAFirstClearLightsThePlayedLevelsNewStars()
    {
        Play.Hall();
        Assert.DoesNotContain("Play \"Play\"", Play.Do("wait 1", "walk 0 1", "tap Interact", "tap Level2"));
        Assert.Contains("Play \"Play\"", Play.Do("tap MapBack", "walk 0 -1", "walk 0 1", "tap Interact"));

        Play.Do("tap Play", "wait 6");
        Play.Do(Play.IntoRoom);
        Play.Do("press Shoot", "wait 6", "release Shoot", "wait 4", "stick 1 0", "wait 3", "tap WorldMap");
        Play.Until(() => Play.Scene == "Hall" && HostScreen.Show().Contains("[MapPanel]"), 10f);
        Assert.Contains("Level1Star1: Star Off", HostScreen.Show());
        // The star is still off when the map panel first appears and only lights a second later,
        // so the test pins the change to after the map opens rather than to its loading.
        Assert.Contains("Level1Star1: Star On", Play.Do("wait 1"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
