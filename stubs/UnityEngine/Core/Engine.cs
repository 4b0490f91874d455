// Stand-in for the Unity engine's object registry and message dispatch (Unity engine): live objects,
// Awake/OnEnable/OnDisable/OnDestroy, deferred Destroy and scene loading. EngineHost drives it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class RefList
    {
        /// <summary>List.Remove by reference (Object.Equals treats all destroyed objects as equal).</summary>
        internal static bool RemoveRef<T>(this List<T> list, T item) where T : class
        {
            int i = list.IndexOfRef(item);
            if (i >= 0) list.RemoveAt(i);
            return i >= 0;
        }

        internal static int IndexOfRef<T>(this List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
                if (ReferenceEquals(list[i], item)) return i;
            return -1;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int suspend;    // > 0: messages held back (scene build, Instantiate)

        // ---- messages ----
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The message method of a game type (any access, in the type or a base): no parameter, or one of type arg.</summary>
        internal static MethodInfo FindMessage(Type type, string name, Type arg = null)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            return messages[(type, name)] = m;
        }

        internal static object Send(Object target, string name)
        {
            var m = FindMessage(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- activation ----
        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (var c in t.children) Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to match each object's current active state.</summary>
        internal static void Refresh(GameObject root)
        {
            if (suspend > 0) return;
            foreach (var g in Subtree(root))
            {
                bool now = g.Live;
                g.liveActive = now;
                foreach (var c in g.components.ToArray())
                {
                    if (g.liveActive != now) break;
                    if (now) Wake(c); else Sleep(c);
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (suspend == 0 && c.go.liveActive) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabledFlag && !b.enableSent && c.go.liveActive && !c.destroyed)
            {
                b.enableSent = true;
                b.OnEngineEnabled();
                if (c is MonoBehaviour) Send(c, "OnEnable");
            }
        }

        private static void Disable(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            if (c is MonoBehaviour) Send(c, "OnDisable");
        }

        private static void Sleep(Component c)
        {
            Disable(c);
            if (c is MonoBehaviour m) Coroutines.StopAll(m);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspend > 0 || b.destroyed) return;
            if (!b.enabledFlag) Disable(b);
            else if (b.go.liveActive) Wake(b);
        }

        internal static void MoveToEnd(GameObject go)
        {
            if (gameObjects.RemoveRef(go)) gameObjects.Add(go);
        }

        // ---- scriptable objects ----
        private static readonly List<ScriptableObject> keptScriptables = new List<ScriptableObject>();
        private static readonly List<WeakReference<ScriptableObject>> otherScriptables = new List<WeakReference<ScriptableObject>>();

        /// <summary>Registers a live ScriptableObject (assets and HideAndDontSave ones are held) and sends Awake/OnEnable.</summary>
        internal static void AddScriptable(ScriptableObject so, bool asset = false)
        {
            if (asset || (so.hideFlags & HideFlags.DontUnloadUnusedAsset) != 0) keptScriptables.Add(so);
            else
            {
                if (otherScriptables.Count > 256 && otherScriptables.Count % 256 == 0)
                    otherScriptables.RemoveAll(w => !w.TryGetTarget(out var t) || t.destroyed);
                otherScriptables.Add(new WeakReference<ScriptableObject>(so));
            }
            Send(so, "Awake");
            Send(so, "OnEnable");
        }

        internal static void KeepScriptable(ScriptableObject so)
        {
            if ((so.hideFlags & HideFlags.DontUnloadUnusedAsset) != 0 && keptScriptables.IndexOfRef(so) < 0) keptScriptables.Add(so);
        }

        /// <summary>Live ScriptableObjects: runtime instances first, then loaded assets.</summary>
        internal static IEnumerable<ScriptableObject> Scriptables()
        {
            var list = new List<ScriptableObject>();
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var w in otherScriptables)
                if (w.TryGetTarget(out var so) && !so.destroyed && seen.Add(so)) list.Add(so);
            foreach (var so in keptScriptables)
                if (!so.destroyed && !Resources.IsAsset(so) && seen.Add(so)) list.Add(so);
            foreach (var so in keptScriptables)
                if (!so.destroyed && Resources.IsAsset(so) && seen.Add(so)) list.Add(so);
            return list;
        }

        // ---- destruction ----
        private static readonly List<(Object obj, double time)> pendingDestroy = new List<(Object, double)>();

        internal static void DestroyLater(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            pendingDestroy.Add((obj, Time.timeD + delay));
        }

        /// <summary>End of frame: destroys what Destroy asked for whose delay has passed.</summary>
        internal static void FlushDestroyed()
        {
            if (pendingDestroy.Count > 0)
            {
                var due = new List<Object>();
                pendingDestroy.RemoveAll(p =>
                {
                    if (p.time > Time.timeD + 1e-6) return false;
                    due.Add(p.obj);
                    return true;
                });
                foreach (var o in due) DestroyNow(o);
            }
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component of a GameObject is not allowed."); break;
                case Component c:
                    Sleep(c);
                    if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.go.components.RemoveRef(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so.destroyed = true;
                    keptScriptables.RemoveRef(so);
                    break;
                default: obj.destroyed = true; break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.dying) return;
            var all = new List<GameObject>(Subtree(go));
            foreach (var g in all) g.dying = true;
            foreach (var g in all)
            {
                g.liveActive = false;
                foreach (var c in g.components.ToArray()) Sleep(c);
            }
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            go.transform.DetachRaw();
        }

        // ---- scenes ----
        internal static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
        internal static Scene activeScene = new Scene("", -1);
        private static int? pendingLoad;
        private static readonly List<(AsyncOperation op, int index)> asyncLoads = new List<(AsyncOperation, int)>();

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name) return s.Key;
            return -1;
        }

        internal static void RequestLoad(int index) => pendingLoad = index;
        internal static void RequestLoadAsync(AsyncOperation op, int index) => asyncLoads.Add((op, index));

        /// <summary>End of frame: advances asynchronous loads and performs the requested scene load.</summary>
        internal static void ProcessLoads()
        {
            if (asyncLoads.Count > 0)
            {
                var (op, index) = asyncLoads[0];
                // Progress rises by a fixed 0.25 each frame here, while in Unity it follows the
                // actual loading work. As in Unity, it stops at 0.9 until allowSceneActivation is
                // true.
                op.progressValue = Math.Min(0.9f, op.progressValue + 0.25f);
                if (op.progressValue >= 0.9f && op.allowSceneActivation)
                {
                    asyncLoads.RemoveAt(0);
                    LoadNow(index);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingLoad is int i)
            {
                pendingLoad = null;
                LoadNow(i);
            }
        }

        private static void LoadNow(int index)
        {
            var (name, build) = scenes[index];
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.asset && !go.keepOnLoad) DestroyNow(go);
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            activeScene = new Scene(name, index);
            suspend++;
            try { build?.Invoke(); }
            catch (Exception e) { Report(e); }
            finally { suspend--; }
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Refresh(go);
        }

        // ---- reset ----
        /// <summary>Marks every object destroyed without sending messages (game code must not run during a reset).</summary>
        internal static void Reset()
        {
            foreach (var go in gameObjects)
            {
                go.destroyed = go.dying = true;
                go.liveActive = false;
                foreach (var c in go.components) c.destroyed = true;
            }
            foreach (var so in Scriptables()) so.destroyed = true;
            gameObjects.Clear();
            behaviours.Clear();
            keptScriptables.Clear();
            otherScriptables.Clear();
            pendingDestroy.Clear();
            Coroutines.running.Clear();
            scenes.Clear();
            activeScene = new Scene("", -1);
            pendingLoad = null;
            asyncLoads.Clear();
            suspend = 0;
        }
    }
}
