/*
 * Two checks on objects the engine destroys or re-enables within a frame. One is an Interact
 * prompt that must survive the player being rebuilt while standing at an object. The other is a
 * pooled damage number that is taken again in the same frame it went back to its pool. Both end by
 * requiring that the host logged no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What a frame destroys or re-enables, as the game meets it through the host.</summary>
[Collection("Engine")]
public class EngineJobTests
{
    [Fact]
    public void HallPlayerRebuiltAtAnObjectKeepsInteract()
    {
        Play.Hall();
        Play.Do("walk -1 0", "tap Interact", "tap Next", "tap Next", "tap HeroBroccoli", "tap BuyHero", "tap ChooseHero");
        Assert.Contains("Interact \"Interact\"", Play.Do("tap HeroBack"));
        Assert.Contains("[HeroPanel]", Play.Do("wait 1", "tap Interact"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DamageNumberTakenAgainInTheFrameItWentBackReturnsToItsPoolAgain()
    {
        PlayerHp hp = Play.Level("1");
        hp.TakeDmgCalculate(8, false);
        DisplayFloatingDmg shown = Play.All<DisplayFloatingDmg>().Single(d => d.gameObject.activeSelf);
        Play.Until(() => !shown.gameObject.activeSelf, 1f);
        hp.TakeDmgCalculate(8, false);
        Assert.True(shown.gameObject.activeSelf);
        Play.Until(() => !shown.gameObject.activeSelf, 1f);
        Assert.Empty(EngineHost.Exceptions);
    }
}
