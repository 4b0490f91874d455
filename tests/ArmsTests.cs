/*
 * Drives the weapon rack and the fusion machine through scripted input. Hall marks the weapon
 * tutorials done and adds the given weapons. Play.Do then sends walks and taps and returns the
 * screen text, which the tests check alongside PlayerWeapons' list.
 */
using UnityEngine;
using Xunit;

/// <summary>The weapon rack and the fusion machine in the Hall the host builds, their tutorials done.</summary>
[Collection("Engine")]
public class ArmsTests
{
    private static void Hall(params (string, ERare)[] weapons) => Play.Hall(_ =>
    {
        foreach (string tutorial in new[] { "Tutorial_Weapon", "Tutorial_Select", "Tutorial_Fusion" })
            PlayerPrefs.SetInt(tutorial, 1);
        foreach (var (name, rare) in weapons)
            PlayerWeapons.Instance.AddWeapon(name, rare);
    });

    /// <summary>
    /// Taps the first owned weapon of the given rarity. FindIndex is zero-based and the cells are
    /// numbered from 1, so a rarity that isn't owned gives "tap Cell0".
    /// </summary>
    private static string Cell(ERare rare) => "tap Cell" + (PlayerWeapons.Instance.Infos.FindIndex(w => w.Rarelity == rare) + 1);

    [Fact]
    public void RackEquipsIntoTheEmptySlot2AndThenUpgradesTheEquippedWeapon()
    {
        Hall(("Bazooka", ERare.EPIC), ("Plunger", ERare.RARE));
        var infos = PlayerWeapons.Instance.Infos;
        Assert.Contains("Equip \"Equip\"", Play.Do("walk 1 0", "tap Interact", "tap Slot2", "tap Cell2"));
        // Read before Cell3 is equipped, because the next assert expects this weapon at index 1
        // with level 1 while index 2 stays at level 0.
        string third = infos[2].Name;
        Assert.Contains("Slot2 \"1\"", Play.Do("tap Cell3", "tap Equip", "tap UpgradeWeapon"));
        Assert.Equal((third, 1, 0), (infos[1].Name, infos[1].Level, infos[2].Level));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ASecondFusionIsJudgedByItsOwnWeapons()
    {
        Hall(("Boomerang", ERare.LEGENDARY), ("Shovel", ERare.RARE), ("Plunger", ERare.RARE));
        string shown = Play.Do("walk -1 0.5", "tap Interact", Cell(ERare.RARE), Cell(ERare.LEGENDARY));
        Assert.Contains("FusionRate: 0% Rare, 0% Epic, 100% Legend", shown);
        Play.Do("tap Fuse", "wait 2.5", "tap ReceiveWeapon");
        // After the fuse, the selection is judged afresh: one rare alone gives 0% for every
        // rarity, and no Fuse button is offered.
        Assert.Contains("FusionRate: 0% Rare, 0% Epic, 0% Legend", Play.Do(Cell(ERare.RARE)));
        Assert.StartsWith("no button", HostInput.Do("tap Fuse"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
