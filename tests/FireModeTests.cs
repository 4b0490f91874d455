/*
 * Exercises the player's fire modes in level 1 through the host's typed input. A melee clip drains
 * and refills while Shoot is held, and charge weapons spend ammo only when a pressed Shoot is
 * released. A twin-shot boomerang skill throws two boomerangs, and a laser beam's damage is
 * counted once per ammo spent. Each test sets the loadout, loads the scene and closes the quest
 * panel before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The melee swing reloads, charge weapons fire only on a pressed release, the laser beam reaches along the aim; twin-shot boomerangs both fly.</summary>
[Collection("Engine")]
public class FireModeTests
{
    /// <summary>
    /// Carry runs before Load so the weapon is already in slot 0 when the level starts, and the
    /// returned attack component belongs to the freshly loaded player.
    /// </summary>
    private static PlayerAttack Armed(string weapon)
    {
        Play.Boot(true);
        Play.Carry(weapon, 0);
        Play.Load("1");
        Play.Do("tap CloseQuest");
        return PlayerInfo.instance.atk;
    }

    [Fact]
    public void HeldShovelEmptiesItsClipThenReloadsIt()
    {
        PlayerAttack atk = Armed("Shovel");
        Play.Do("press Shoot");
        Play.Until(() => atk.GetCurrAmmo() == 0, 6f);
        Play.Until(() => atk.GetCurrAmmo() == 10, 2f);
        Assert.Contains("AmmoTxt: 10 / 10", Play.Do("release Shoot"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData("Plunger")]
    [InlineData("Water gun")]
    public void ChargeWeaponFiresOnATapButNotWhenPauseReleasesAnUnpressedButton(string weapon)
    {
        PlayerAttack atk = Armed(weapon);
        int full = atk.GetCurrAmmo();
        Play.Do("press Shoot", "release Shoot", "wait 1");
        Assert.Equal(full - 1, atk.GetCurrAmmo());
        // Pause then Resume releases Shoot with no press in between, and the unchanged ammo shows
        // that a bare release does not fire.
        Play.Do("tap Pause", "tap Resume", "wait 1");
        Assert.Equal(full - 1, atk.GetCurrAmmo());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TwinShotBoomerangsBothFlyAlongTheAimAndRefillTheirOwnSlot()
    {
        Play.Boot(true);
        PlayerHeroes.Instance.HeroData = PlayerHeroes.Instance.GetHeroData("Carrot");
        Play.Carry("Boomerang", 1);
        Play.Load("1");
        PlayerAttack atk = PlayerInfo.instance.atk;
        Play.Do("tap CloseQuest", "tap ChangeWeapon", "stick 1 0", "wait 0.04", "stick 0 0", "tap Skill", "press Shoot", "wait 0.8");
        BoomerangMove[] thrown = Play.All<BoomerangMove>().ToArray();
        Assert.Equal(2, thrown.Length);
        Assert.All(thrown, b => Assert.InRange(b.transform.position.x, 6f, 6.2f)); // both out along the aim
        Play.Do("release Shoot");
        Play.Until(() => !Play.All<BoomerangMove>().Any(), 3f);
        // Each boomerang refilled the slot it came from, so slot 0 is back at its full 12 and slot
        // 1 at 1.
        Assert.Equal(new[] { 12, 1 }, atk.currAmmo.Take(2));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LaserBeamHurtsTheEnemyItAimsAtFourUnitsAway()
    {
        PlayerAttack atk = Armed("Laser gun");
        Play.Do("stick 1 0", "wait 0.5", "tap Next", "wait 0.6", "stick 0 0");
        Play.Until(() => Play.All<EnemyHP>().Any(), 3f);
        EnemyHP[] enemies = Play.All<EnemyHP>().ToArray();
        Vector3 at = PlayerInfo.instance.transform.position;
        foreach (EnemyHP e in enemies)
            e.transform.position = at + new Vector3(20f, 0f, 0f);
        enemies[0].transform.position = at + new Vector3(4f, 0f, 0f);
        Play.Do("wait 0.1", "press Shoot", "wait 0.5");
        // Ammo spent during the half second of fire and the beam's damage per hit; for example, 3
        // spent with dmg d must leave the near enemy at maxHp - 3d.
        int spent = 20 - atk.GetCurrAmmo(), dmg = Play.All<BeamMove>().Single().GetComponent<BaseDealDmg>().dmg;
        Assert.InRange(spent, 2, 4);
        Assert.Equal(enemies[0].maxHp - dmg * spent, enemies[0].currHp); // one hit for each ammo spent
        Assert.Empty(EngineHost.Exceptions);
    }
}
