using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hero and weapon passives, played in level 1 as the host builds it.</summary>
[Collection("Engine")]
public class PassiveTests
{
    // Gives the weapon carried in the slot one more passive, as a drawn weapon of that rarity has.
    private static void Add(int slot, ERare rare, string passive, int amount) =>
        PlayerWeapons.Instance.WeaponCarry[slot].Passives.AddRange(PlayerWeapons.Instance.GetPassives(new[] { new PassiveInfo(rare, passive, "", amount) }));

    private static void UntilShown(string text, float seconds) => Play.Until(() => HostScreen.Show().Contains(text), seconds);

    [Fact]
    public void HeroPowerAndWeaponStatPassivesHoldFromTheLevelStart()
    {
        Play.Boot(true);
        Play.Carry("Galting gun", 0); // +4 ammo for every carried weapon
        Play.Carry("Shovel", 1); // +20 max HP
        Play.Load("1");
        string start = Play.Do("tap CloseQuest");
        Assert.Contains("AmmoTxt: 14 / 14", start);
        Assert.Contains("HpTxt: 140 / 140", start);
        Play.Do(Play.IntoRoom.Skip(1).Append("press Shoot").ToArray());
        UntilShown("Floating Text(Clone): -9\n", 3f); // the Galting gun's 8 + 10% (Banana's Power)
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void KillBonusRaisesTheHeldWeaponsNextShots()
    {
        Play.Boot(true);
        Add(0, ERare.EPIC, "Bloodlust", 4);
        Play.Load("1");
        Play.Do(Play.IntoRoom.Append("press Shoot").ToArray());
        UntilShown("Floating Text(Clone): -11\n", 2f); // the Glock's 10 + 10%
        UntilShown("Floating Text(Clone): -15\n", 5f); // after a kill: (10 + 4) + 10%
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MineLayerDropsOneMineEachCooldownOnlyWhileItsWeaponIsHeld()
    {
        Play.Boot(true);
        Play.Carry("Bazooka", 1);
        Add(1, ERare.EPIC, "Mine Layer", 1);
        Play.Load("1");
        string[] pace = { "stick 0 1", "wait 0.7", "stick 0 -1", "wait 1.5", "stick 0 1", "wait 0.7" }; // 3.2 s up and down, clear of the walls
        Play.Do("tap CloseQuest");
        Play.Do(pace.Concat(pace).ToArray());
        Assert.Empty(Play.All<MineDmg>()); // the Glock held
        Play.Do("tap ChangeWeapon");
        Play.Do(pace.Concat(pace).Concat(pace).ToArray());
        Assert.Equal(2, Play.All<MineDmg>().Count()); // every 4 s with the Bazooka held
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SecondWindSavesOnceThenWaitsOutItsCooldown()
    {
        Play.Boot(true);
        Add(0, ERare.LEGENDARY, "Second Wind", 20);
        Play.Load("1");
        Play.Do(Play.IntoRoom);
        UntilShown("Floating Text(Clone): +20\n", 30f); // the first lethal hit under the two enemies
        Assert.Contains("[PanelLose]", Play.Do("wait 8")); // the next one falls within the 20 s cooldown
        Assert.Empty(EngineHost.Exceptions);
    }
}
