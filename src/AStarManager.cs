/*
 * Builds a rectangular grid of cells, marks cells blocked where a blockMask collider overlaps
 * them, and finds paths across it with A*, diagonal moves allowed. GenerateGrid or the coroutine
 * GenerateIE must run first, since FindPath, FindNearest and SetNeighBour read gridMap and
 * allGrid. FindPath links neighbours as it goes, so it also works on a grid from GenerateIE, which
 * skips linking. ReAssignBlock rechecks blocked cells after a one-second delay, with at most one
 * recheck pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AStarManager : MonoBehaviour {
    public static AStarManager instance;
    /// <summary>
    /// World distance between adjacent cell points; it also sizes the overlap box used for blocking
    /// checks.
    /// </summary>
    public float spacing = 10;
    public int maxGridX = 10;
    public GridEntity[,] gridMap;
    public List<GridEntity> allGrid;
    public int maxGridY;
    public LayerMask blockMask;

    public GameObject none;
    public GameObject block;
    public GameObject road;
    public GameObject[] allEnemy;

    /// <summary>
    /// Handle of the pending ReAssignBlockIE run, kept so that a new request can stop it.
    /// </summary>
    Coroutine ReAssignCoroutine;


    void Awake() {
        instance = this;
    }

    void Start() {
    }

    public void GenerateGrid(Vector2 aPoint, Vector2 bPoint) {
        print("runnn");
        allGrid = new List<GridEntity>();
        // Counts round up so the grid covers the span: x from 0 to 25 with spacing 10 gives 3
        // columns at 0, 10 and 20. bPoint must lie above and to the right of aPoint, because a
        // negative count makes the array allocation throw.
        maxGridX = Mathf.CeilToInt((bPoint.x - aPoint.x) / spacing);
        maxGridY = Mathf.CeilToInt((bPoint.y - aPoint.y) / spacing);
        gridMap = new GridEntity[maxGridX, maxGridY];

        for (int i = 0; i < maxGridY; i++) {
            for (int j = 0; j < maxGridX; j++) {
                GridEntity g = new GridEntity();
                g.xIndex = j;
                g.yIndex = i;
                g.worldPos = new Vector2(aPoint.x + j * spacing, aPoint.y + i * spacing);
                gridMap[j, i] = g;
                allGrid.Add(g);
            }
        }
        print("done1");
        // Linking waits until every cell exists, because SetNeighBour reads adjacent entries of
        // gridMap.
        foreach (var t in allGrid) {
            SetNeighBour(t);
        }
        foreach (var t in allGrid) {
            // The size argument is the full box size, so the tested box is half a cell wide around
            // the cell point; any blockMask collider touching it blocks the cell.
            Collider2D col = Physics2D.OverlapBox(t.worldPos, new Vector2(spacing / 2, spacing / 2), 0, blockMask);
            if (col != null)
                t.gridType = EGridType.BLOCK;
            else
                t.gridType = EGridType.NONE;
        }
    }

    public IEnumerator GenerateIE(Vector2 aPoint, Vector2 bPoint) {
        print("runnn");
        allGrid = new List<GridEntity>();
        maxGridX = Mathf.CeilToInt((bPoint.x - aPoint.x) / spacing);
        maxGridY = Mathf.CeilToInt((bPoint.y - aPoint.y) / spacing);
        gridMap = new GridEntity[maxGridX, maxGridY];

        for (int i = 0; i < maxGridY; i++) {
            for (int j = 0; j < maxGridX; j++) {
                GridEntity g = new GridEntity();
                g.xIndex = j;
                g.yIndex = i;
                g.worldPos = new Vector2(aPoint.x + j * spacing, aPoint.y + i * spacing);
                gridMap[j, i] = g;
                allGrid.Add(g);
            }
        }
        // Blocking checks run 0.1 seconds after the cells exist; neighbour links are left for
        // FindPath to add.
        yield return new WaitForSeconds(0.1f);
        print("done2");
        
        foreach (var t in allGrid) {
            Collider2D col = Physics2D.OverlapBox(t.worldPos, new Vector2(spacing / 2, spacing / 2), 0, blockMask);
            if (col != null)
                t.gridType = EGridType.BLOCK;
            else
                t.gridType = EGridType.NONE;
        }
    }
    void ResetAllNode() {

    }



    public IEnumerator UpdateGrid() {
        yield return new WaitForSeconds(1);
    }


    void AsignAll()
    {
        foreach (var t in allGrid)
        {
            Collider2D col = Physics2D.OverlapBox(t.worldPos, new Vector2(spacing / 2, spacing / 2), 0, blockMask);
            if (col != null)
                t.gridType = EGridType.BLOCK;
            else
                t.gridType = EGridType.NONE;
        }
    }

    IEnumerator ReAssignBlockIE()
    {
        yield return new WaitForSeconds(1);

        // Only cells already marked blocked are retested, so this pass can clear blocks but never
        // add them.
        foreach (var t in allGrid)
        {
            if (t.gridType == EGridType.BLOCK)
            {
                Collider2D col = Physics2D.OverlapBox(t.worldPos, new Vector2(spacing / 2, spacing / 2), 0, blockMask);
                if (col != null)
                    t.gridType = EGridType.BLOCK;
                else
                    t.gridType = EGridType.NONE;
            }
            
        }
    }
    public void ReAssignBlock()
    {
        // Stopping the pending run means that calls less than a second apart restart the delay, so
        // only the last call leads to a recheck.
        if (ReAssignCoroutine != null)
        {
            StopCoroutine(ReAssignCoroutine);
        }
        ReAssignCoroutine = StartCoroutine(ReAssignBlockIE());
    }


    /// <summary>
    /// Returns world points for each cell after the start, up to the finish cell, then finishPos
    /// itself. The start cell is left out, and if both positions snap to the same cell the list
    /// holds only finishPos.
    /// </summary>
    public List<Vector2> FindPath(Vector2 currPos, Vector2 finishPos) {
        HashSet<GridEntity> closedSet = new HashSet<GridEntity>();
        HashSet<GridEntity> openSet = new HashSet<GridEntity>();
        // Both ends snap to the closest unblocked cell; on an empty or fully blocked grid
        // FindNearest returns null and the next line throws.
        GridEntity start = FindNearest(currPos);
        GridEntity finish = FindNearest(finishPos);
        // A null parent on the start cell is what ends GetFinalPath's walk back.
        start.parrent = null;
        start.costFromStart = 0;
        GridEntity curr = null;
        start.fCost = GetFCost(start, finish);
        
        openSet.Clear();
        closedSet.Clear();

        openSet.Add(start);
        // Each round expands the cell with the lowest fCost in openSet and moves it to closedSet.
        while (openSet.Count > 0) {
            curr = GetLowestCost(openSet);
            openSet.Remove(curr);
            closedSet.Add(curr);
            if (curr == finish) {
                return GetFinalPath(curr, finishPos);
            }
            else {
                SetNeighBour(curr);
                foreach (var n in curr.allNeibour) {
                    if (closedSet.Contains(n) || n.gridType == EGridType.BLOCK) {
                        continue;
                    }
                    // Cost and parent are set when a cell is first discovered or a cheaper route
                    // to it is found.
                    if (!openSet.Contains(n) || curr.costFromStart + 1 < n.costFromStart) {
                        // Every step, straight or diagonal, costs 1, which matches the heuristic
                        // in GetFCost.
                        n.costFromStart = curr.costFromStart + 1;
                        n.parrent = curr;
                        n.fCost = GetFCost(n, finish);
                        openSet.Add(n);
                    }
                }
            }
        }
        // Reached only when the finish cannot be reached; the path then leads to the last cell
        // expanded, followed by finishPos.
        return GetFinalPath(curr, finishPos);
    }

    /// <summary>
    /// g plus the cell distance with diagonal steps: cell (1,1) with g 2 against end (4,3) gives h 3
    /// and f 5.
    /// </summary>
    public int GetFCost(GridEntity curr, GridEntity end) {
        int gCost = curr.costFromStart;
        int hCost = Mathf.Max(Mathf.Abs(curr.xIndex - end.xIndex), Mathf.Abs(curr.yIndex - end.yIndex));
        return gCost + hCost;
    }

    public GridEntity GetLowestCost(HashSet<GridEntity> openList) {
        // Acts as infinity: a cell with fCost of 99999 or more is never chosen, and on ties the
        // first cell met is kept.
        int cost = 99999;
        GridEntity lowCostGrid = null;
        foreach (var t in openList) {
            if (t.fCost < cost) {
                lowCostGrid = t;
                cost = t.fCost;
            }
        }
        if (lowCostGrid == null)
            print("null me roi" + openList.Count);
        return lowCostGrid;
    }

    /// <summary>
    /// Links up to 8 surrounding cells and skips any past the grid edge, so a corner cell gets 3. A
    /// cell that already has links is left alone, so repeated calls add no duplicates.
    /// </summary>
    public void SetNeighBour(GridEntity e) {
        if (e.allNeibour != null && e.allNeibour.Count > 0)
            return;

        if (e.yIndex > 0) {
            //down -1
            e.allNeibour.Add(gridMap[e.xIndex, e.yIndex - 1]);
            if (e.xIndex > 0) {
                //down-left
                e.allNeibour.Add(gridMap[e.xIndex - 1, e.yIndex - 1]);
            }
            if (e.xIndex < maxGridX - 1) {
                //down-right
                e.allNeibour.Add(gridMap[e.xIndex + 1, e.yIndex - 1]);
            }
        }

        if (e.xIndex > 0) {
            //left x-1
            e.allNeibour.Add(gridMap[e.xIndex - 1, e.yIndex]);
        }
        if (e.yIndex < maxGridY - 1) {
            if (e.xIndex > 0) {
                //up-left
                e.allNeibour.Add(gridMap[e.xIndex - 1, e.yIndex + 1]);
            }
            if (e.xIndex < maxGridX - 1) {
                //up-right
                e.allNeibour.Add(gridMap[e.xIndex + 1, e.yIndex + 1]);
            }
            // up
            e.allNeibour.Add(gridMap[e.xIndex, e.yIndex + 1]);
        }
        if (e.xIndex < maxGridX - 1) {
            //right x+1
            e.allNeibour.Add(gridMap[e.xIndex + 1, e.yIndex]);
        }

    }

    /// <summary>
    /// Scans every cell and skips blocked ones; on equal distances the earlier cell in allGrid
    /// wins.
    /// </summary>
    public GridEntity FindNearest(Vector2 pos) {
        GridEntity nearest = null;
        float cost = Mathf.Infinity;
        foreach (var t in allGrid) {
            float dist = Vector2.Distance(pos, t.worldPos);
            if (dist < cost && t.gridType != EGridType.BLOCK) {
                nearest = t;
                cost = dist;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Example: start S, then A, then end E gives A, E and endPos as world points; S is dropped
    /// because it has no parent.
    /// </summary>
    public List<Vector2> GetFinalPath(GridEntity end, Vector2 endPos) {
        GridEntity curr = end;
        List<Vector2> path = new List<Vector2>();
        path.Add(endPos);
        while (curr.parrent != null) {
            path.Add(curr.worldPos);
            curr = curr.parrent;
        }
        path.Reverse();

        return path;
    }
}
