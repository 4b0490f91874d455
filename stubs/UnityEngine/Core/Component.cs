// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;           // Awake was sent
        internal bool enableSent;       // OnEnable was sent and OnDisable not yet

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        /// <summary>Hook for stand-ins: called after Instantiate copied the component's fields.</summary>
        internal virtual void OnEngineCloned(Func<Object, Object> remap) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go != null) Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.Live;

        /// <summary>Hook for stand-ins: called each time the behaviour is enabled (where a MonoBehaviour gets OnEnable).</summary>
        internal virtual void OnEngineEnabled() { }
    }
}
