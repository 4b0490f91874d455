// Stand-in for the A* Pathfinding Project agents (namespace Pathfinding, Aron Granberg): AIPath walks its object
// straight toward its destination at maxSpeed (in the XY plane), repathing like AIPath every 0.5 s or on SearchPath.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        public bool Walkable { get; }

        internal GraphNode(bool walkable) { Walkable = walkable; }
    }

    public struct NNInfo
    {
        public GraphNode node;

        public NNInfo(GraphNode node) { this.node = node; }
    }

    /// <summary>Path requester of an agent; paths here are straight lines, so it holds no state.</summary>
    public class Seeker : MonoBehaviour { }

    public abstract class AIBase : MonoBehaviour
    {
        public bool canMove = true;
        public float maxSpeed = 1f;

        /// <summary>Unset (positive infinity) until assigned.</summary>
        public Vector3 destination { get; set; } = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        public Vector3 position => transform.position;

        internal bool searchRequested;

        /// <summary>Asks for a path to the current destination; it is computed on the next frame.</summary>
        public void SearchPath()
        {
            if (!float.IsPositiveInfinity(destination.x)) searchRequested = true;
        }
    }

    public class AIPath : AIBase
    {
        // AIPath's defaults: a new path every 0.5 s, and the end counts as reached within 0.2 units.
        private const float RepathRate = 0.5f;
        private const float EndReachedDistance = 0.2f;

        private Vector3 pathEnd;
        private float sinceRepath = float.PositiveInfinity;

        public bool hasPath { get; private set; }
        public bool pathPending => searchRequested;
        public bool reachedEndOfPath { get; private set; }

        /// <summary>Player-loop hook, once per frame with scaled delta time: repaths and moves every live agent.</summary>
        internal static void Tick(float dt)
        {
            foreach (AIPath ai in new List<AIPath>(LiveComponents<AIPath>()))
                if (ai != null) ai.Step(dt);
        }

        private void Step(float dt)
        {
            // The path is a straight line to the destination as it was when the path was computed.
            sinceRepath += dt;
            if (searchRequested || (sinceRepath >= RepathRate && !float.IsPositiveInfinity(destination.x)))
            {
                searchRequested = false;
                sinceRepath = 0f;
                pathEnd = destination;
                hasPath = true;
            }
            if (!hasPath) return;

            Vector3 pos = transform.position;
            Vector2 toEnd = new Vector2(pathEnd.x - pos.x, pathEnd.y - pos.y);
            float distance = toEnd.magnitude;
            if (canMove && distance > EndReachedDistance)
            {
                float move = Math.Min(distance, maxSpeed * dt);
                transform.position = new Vector3(pos.x + toEnd.x / distance * move, pos.y + toEnd.y / distance * move, pos.z);
                distance -= move;
            }
            reachedEndOfPath = distance <= EndReachedDistance;
        }
    }
}

namespace Pathfinding.RVO
{
    /// <summary>Local avoidance settings of an agent; agents here do not avoid each other.</summary>
    public class RVOController : MonoBehaviour
    {
        public float radius = 0.5f;
    }
}

namespace Pathfinding.Drawing
{
    // Imported by game files, no type of it is used.
    internal static class Placeholder { }
}
