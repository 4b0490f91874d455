// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool liveActive;       // active state the messages were last sent for
        internal bool asset;            // prefab root made by EngineHost.NewPrefab
        internal bool keepOnLoad;       // DontDestroyOnLoad (root)
        internal bool dying;            // being destroyed: counts as inactive

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.gameObjects.Add(this);
            Engine.Refresh(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        /// <summary>
        /// Any int is stored here; Unity accepts only 0 to 31 and logs an error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException when the tag is not defined
        /// in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !dying && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        /// <summary>In a scene (not a prefab), active and not destroyed: what gets messages and is found by queries.</summary>
        internal bool Live => !destroyed && !tr.root.gameObject.asset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Refresh(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform r) return r;
                var rt = new RectTransform();
                rt.CopyFrom(tr);
                components[components.IndexOfRef(tr)] = rt;
                rt.gameObject = this;
                tr.destroyed = true;
                tr = rt;
                return rt;
            }
            // Only the first type of each RequireComponent is added here; Unity also adds m_Type1
            // and m_Type2.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Activate(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var go in Engine.Subtree(this))
                if (go.activeInHierarchy)
                {
                    var c = go.GetComponent(typeof(T));
                    if (c != null) return (T)(object)c;
                }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (var go in Engine.Subtree(this))
                if (go.activeInHierarchy)
                    list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent(typeof(T));
                    if (c != null) return (T)(object)c;
                }
            return default;
        }

        // ---- tags ----
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.gameObjects)
                if (go.Live && go.tag == tag) return go;
            return null;
        }
    }
}
