/*
 * Parses a gun table from CSV text. A header plus one row, including a quoted field holding a
 * comma, loads as exactly one row, and trailing blank lines add none. A row with too few columns
 * throws and leaves the table unloaded.
 */
using UnityEngine;
using Xunit;

public class TableTests
{
    const string Header = "id,name,rare,ranged,dmg,dmgLv,reload,reloadLv,ammo,ammoLv,rate,effect,effectRate,effectStat,desc,type\n";

    [Fact]
    public void GunTableLoadsGoodRowsAndLeavesABadTableUnloaded()
    {
        var guns = new GunEnetity();
        guns.Load(new TextAsset(Header + "1,Glock,0,1,10,2,1.5,0.1,12,1,0.3,0,0,0,\"Plain, reliable\",0\n\n"));
        Assert.True(guns.IsLoaded());
        Assert.Equal(1, guns.NumRows());
        Assert.Equal("Plain, reliable", guns.GetAt(0).description);
        // An index past the last row returns null rather than throwing.
        Assert.Null(guns.GetAt(1));

        var bad = new GunEnetity();
        Assert.ThrowsAny<System.Exception>(() => bad.Load(new TextAsset(Header + "2,Broken,0,1\n")));
        Assert.False(bad.IsLoaded());
    }
}
