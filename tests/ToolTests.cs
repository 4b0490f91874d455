/*
 * Tests two helpers. AStarManager marks grid cells under colliders on the block layer, routes
 * paths around them and clears them after ReAssignBlock. JSonManager round-trips a list and
 * returns null for malformed text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ToolTests
{
    [Fact]
    public void GridPathGoesAroundABlockedCell()
    {
        EngineHost.Reset();
        var wall = new GameObject("Wall") { layer = 8 };
        wall.transform.position = new Vector3(10, 0, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        var grid = new GameObject("Grid").AddComponent<AStarManager>();
        grid.blockMask = 1 << 8;
        grid.GenerateGrid(new Vector2(0, 0), new Vector2(30, 20));

        // Cell [1,0] is the one under the wall at (10,0).
        Assert.Equal(EGridType.BLOCK, grid.gridMap[1, 0].gridType);
        var path = grid.FindPath(new Vector2(0, 0), new Vector2(20, 0));
        Assert.Equal(new Vector2(20, 0), path[path.Count - 1]);
        Assert.DoesNotContain(new Vector2(10, 0), path);
        // A point with positive y shows the path bends around the wall instead of stopping short.
        Assert.Contains(path, p => p.y > 0);

        Object.Destroy(wall);
        grid.ReAssignBlock();
        // Running the engine past the current frame lets the deferred Destroy and the block
        // reassignment take effect before the cell is checked.
        EngineHost.Run(1.1f);
        Assert.Equal(EGridType.NONE, grid.gridMap[1, 0].gridType);
    }

    [System.Serializable]
    public class Entry { public string name; public int count; }

    [Fact]
    public void JsonListRoundTrips()
    {
        var json = JSonManager.ToJson(new List<Entry> { new Entry { name = "Glock", count = 2 }, new Entry { name = "Bazooka", count = 1 } });
        var back = JSonManager.FromJson<Entry>(json);
        Assert.Equal(new[] { "Glock", "Bazooka" }, back.ConvertAll(e => e.name));
        Assert.Equal(2, back[0].count);
        // Malformed text yields null rather than an exception.
        Assert.Null(JSonManager.FromJson<Entry>("{not json"));
    }
}
