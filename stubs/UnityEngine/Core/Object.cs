// Stand-in for UnityEngine.Object (Unity engine): names, instance ids, Unity null semantics, Instantiate,
// Destroy/DestroyImmediate, DontDestroyOnLoad, FindObjectOfType. Also HideFlags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        /// <summary>
        /// Only two of Unity's HideFlags members are declared here; their values match Unity's.
        /// </summary>
        DontUnloadUnusedAsset = 32, HideAndDontSave = 61
    }

    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        private string objName;
        private HideFlags flags;
        internal bool destroyed;

        /// <summary>
        /// Still readable after the object is destroyed here; Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public virtual string name { get => objName; set => objName = value; }

        public HideFlags hideFlags
        {
            get => flags;
            set { flags = value; if (this is ScriptableObject so) Engine.KeepScriptable(so); }
        }

        public int GetInstanceID() => instanceId;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => (Alive(this) ? name : "null") + " (" + GetType().FullName + ")";

        private static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        // ---- creation ----
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Instantiate(original, null, true, position, rotation);

        // ---- destruction ----
        public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of any object here; Unity logs a warning for an object that is not a
            // root.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- queries ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (var so in Engine.Scriptables())
                    if (type.IsInstanceOfType(so)) return so;
                return null;
            }
            foreach (var go in Engine.gameObjects)
            {
                if (!go.Live) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>Every live component of type T: object active in a scene, not destroyed, Behaviours enabled.</summary>
        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (!go.Live) continue;
                foreach (var c in go.components.ToArray())
                    if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return t;
            }
        }
    }
}
