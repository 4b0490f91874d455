/*
 * One pathfinding cell: its grid index, world point, blocked state, neighbour links, and A* cost
 * and parent data, which stay on the cell between searches.
 */
using System.Collections.Generic;
using UnityEngine;
public class GridEntity {
    public List<GridEntity> allNeibour = new List<GridEntity>();
    public int gCost;
    public int hCost;
    public int fCost;
    public int costFromStart;
    public Vector2 worldPos;
    public int xIndex;
    public int yIndex;
    public EGridType gridType;
    public GridEntity parrent;
    private int heapIndex;

    public int HeapIndex {
        get { return heapIndex; }
        set { heapIndex = value; }
    }

    public int CompareTo(GridEntity nodeToCompare) {
        int compare = fCost.CompareTo(nodeToCompare.fCost);
        if (compare == 0) {
            compare = hCost.CompareTo(nodeToCompare.hCost);
        }
        // Negated so that a lower fCost, then a lower hCost, ranks higher.
        return -compare;
    }
}
