// Stand-in for AstarPath (A* Pathfinding Project, Aron Granberg): the scene's pathfinder. A point is walkable unless an
// enabled non-trigger Collider2D covers it (the obstacles a grid graph would scan).
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    private static AstarPath instance;

    /// <summary>The live pathfinder; one is made on first use when the scene holds none.</summary>
    public static AstarPath active
    {
        get
        {
            if (instance == null) instance = new GameObject("AstarPath").AddComponent<AstarPath>();
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public NNInfo GetNearest(Vector3 position)
    {
        bool walkable = true;
        foreach (Collider2D c in Physics2D.OverlapCircleAll(position, 0f, ~0))
            if (!c.isTrigger) walkable = false;
        return new NNInfo(new GraphNode(walkable));
    }
}
