using UnityEngine;

public static class ExtDebug
{
    /// <summary>
    /// Draws the box at the start and at the end of a box cast, and the lines joining their corners.
    /// </summary>
    public static void DrawBoxCastBox(Vector3 origin, Vector3 halfExtents, Quaternion orientation, Vector3 direction, float distance, Color color, float duration)
    {
        Vector3 end = origin + direction.normalized * distance;
        Vector3[] start = Corners(origin, halfExtents, orientation);
        Vector3[] last = Corners(end, halfExtents, orientation);
        for (int i = 0; i < 8; i++)
        {
            // Corners whose index differs in one bit share an edge.
            for (int bit = 1; bit < 8; bit <<= 1)
            {
                if ((i & bit) == 0)
                {
                    Debug.DrawLine(start[i], start[i | bit], color, duration);
                    Debug.DrawLine(last[i], last[i | bit], color, duration);
                }
            }
            Debug.DrawLine(start[i], last[i], color, duration);
        }
    }

    private static Vector3[] Corners(Vector3 center, Vector3 halfExtents, Quaternion orientation)
    {
        var corners = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            var local = new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                (i & 2) == 0 ? -halfExtents.y : halfExtents.y,
                (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
            corners[i] = center + orientation * local;
        }
        return corners;
    }
}
