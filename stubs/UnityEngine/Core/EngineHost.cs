// Stand-in for the Unity player loop (Unity engine): the host steps frames, registers scenes and assets,
// and reads the live objects through this class.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Unscaled length of one frame, in seconds.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Exceptions thrown by game code inside messages and coroutines (also printed, as Unity logs them).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        private static double fixedAccumulator;
        private static bool inStep;

        /// <summary>Runs one frame: Destroy asked between frames, Start, FixedUpdate + physics, Update, coroutines, animation, tweens, pathing,
        /// end-of-frame coroutines, deferred Destroy, then a requested scene load.</summary>
        public static void Step()
        {
            if (inStep) throw new InvalidOperationException("EngineHost.Step called inside a frame");
            inStep = true;
            try
            {
                // What a tap destroyed between frames is gone before this frame's physics step, as in Unity.
                Engine.FlushDestroyed();
                Time.frameCount++;
                Time.unscaledDt = FrameTime;
                Time.dt = FrameTime * Time.timeScale;
                Time.unscaledTimeD += FrameTime;
                Time.timeD += Time.dt;

                RunStarts();
                fixedAccumulator += Time.dt;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        Call("FixedUpdate");
                        Hook(Physics2D.Simulate);
                    }
                    finally { Time.inFixedStep = false; }
                }
                RunStarts();
                Call("Update");
                Coroutines.Tick(false);
                float dt = Time.dt, udt = Time.unscaledDt;
                Hook(() => Animator.Tick(dt, udt));
                Hook(() => DG.Tweening.DOTween.Tick(dt, udt));
                Hook(() => Pathfinding.AIPath.Tick(dt));
                Coroutines.Tick(true);
                Engine.FlushDestroyed();
                Engine.ProcessLoads();
            }
            finally { inStep = false; }
        }

        /// <summary>Steps frames until the given unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        private static void Hook(Action hook)
        {
            try { hook(); }
            catch (Exception e) { Engine.Report(e); }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in Engine.behaviours.ToArray())
                {
                    if (b.started || b.destroyed || !b.enableSent) continue;
                    b.started = any = true;
                    if (Engine.Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        private static void Call(string message)
        {
            foreach (var b in Engine.behaviours.ToArray())
                if (b.started && !b.destroyed && b.enableSent) Engine.Send(b, message);
        }

        /// <summary>Destroys every object and forgets scenes, assets, time, prefs cache and Resources cache.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Physics2D.Reset();
            fixedAccumulator = 0;
            Exceptions.Clear();
        }

        /// <summary>A prefab: a GameObject outside every scene that gets no messages; Instantiate makes scene copies.
        /// Parent children to it before adding their components.</summary>
        public static GameObject NewPrefab(string name)
        {
            Engine.suspend++;
            try { return new GameObject(name) { asset = true }; }
            finally { Engine.suspend--; }
        }

        /// <summary>Lets Resources.Load (and asset references in JSON) resolve path to this object.</summary>
        public static void RegisterAsset(string path, Object asset) => Resources.registered[Resources.Normalize(path)] = asset;

        /// <summary>Adds a scene to the build list; build creates its objects when the scene loads.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => Engine.scenes[buildIndex] = (name, build);

        public static void SetPersistentDataPath(string path)
        {
            Application.SetDataPath(path);
            PlayerPrefs.Reset();
        }

        /// <summary>Root objects of the loaded scenes (DontDestroyOnLoad ones included), in hierarchy order.</summary>
        public static IEnumerable<GameObject> SceneRoots()
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.gameObjects)
                if (!go.destroyed && !go.asset && go.transform.parent == null) list.Add(go);
            return list;
        }

        /// <summary>Every scene object, roots and then their children depth first, in hierarchy order.</summary>
        public static IEnumerable<GameObject> AllGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in SceneRoots()) list.AddRange(Engine.Subtree(root));
            return list;
        }
    }
}
