// Stand-in for UnityEngine.Animator (Unity engine) with RuntimeAnimatorController, AnimatorStateInfo, AnimatorUpdateMode
// and StateMachineBehaviour. Keeps parameters; the host gives controllers their clip events and state behaviours.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    /// <summary>Given to StateMachineBehaviour.OnStateEnter; the state's hash is that of the parameter that entered it.</summary>
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// An animator controller asset. Clips are not here, so the host tells it what its clips do:
    /// which method an animation event calls after a parameter fires, and which state behaviours run.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal sealed class ClipEvent
        {
            public int parameter;
            public string methodName;
            public float delay;
            public object argument;
        }

        internal sealed class StateEntry
        {
            public int parameter;
            public StateMachineBehaviour behaviour;
        }

        internal readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
        internal readonly List<StateEntry> stateBehaviours = new List<StateEntry>();

        /// <summary>
        /// Host API: after trigger <paramref name="parameter"/> is set (or bool <paramref name="parameter"/> turns true),
        /// once <paramref name="delay"/> seconds of the Animator's time pass, call <paramref name="methodName"/> (any access,
        /// no argument or one argument given by <paramref name="argument"/>) on every MonoBehaviour of the Animator's GameObject.
        /// </summary>
        public void AddClipEvent(string parameter, string methodName, float delay, object argument = null)
        {
            clipEvents.Add(new ClipEvent { parameter = Animator.StringToHash(parameter), methodName = methodName, delay = delay, argument = argument });
        }

        /// <summary>
        /// Host API: a clip event of the entry (default) state: <paramref name="methodName"/> is called
        /// <paramref name="delay"/> seconds after the Animator becomes active (added to an active object, enabled or re-activated).
        /// </summary>
        public void AddEntryEvent(string methodName, float delay, object argument = null)
        {
            clipEvents.Add(new ClipEvent { parameter = EntryState, methodName = methodName, delay = delay, argument = argument });
        }

        internal const int EntryState = int.MinValue;

        /// <summary>Host API: the state entered when <paramref name="parameter"/> fires runs <paramref name="behaviour"/>.OnStateEnter.</summary>
        public void AddStateBehaviour(string parameter, StateMachineBehaviour behaviour)
        {
            stateBehaviours.Add(new StateEntry { parameter = Animator.StringToHash(parameter), behaviour = behaviour });
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        public float speed = 1f;

        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, int> ints = new Dictionary<int, int>();
        private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private List<Pending> pending = new List<Pending>();

        private sealed class Pending
        {
            public float remaining;
            public RuntimeAnimatorController.ClipEvent clip;
            public RuntimeAnimatorController.StateEntry state;
            public int parameter;
            public bool fresh = true;   // set this frame, not yet consumed
        }

        // Registry of animators that have work queued (Tick visits only these), and the animators enabled since the last tick.
        private static readonly List<Animator> busy = new List<Animator>();
        private static readonly HashSet<Animator> enabledSinceTick = new HashSet<Animator>(ReferenceEqualityComparer.Instance);

        /// <summary>Unity hashes names with CRC32; so does this.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>A trigger already set and not yet consumed this frame stays one trigger, as in Unity.</summary>
        public void SetTrigger(int id) { if (!pending.Exists(p => p.fresh && p.parameter == id)) Fire(id); }

        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        /// <summary>Cancels a trigger set this frame (its events and state behaviours do not run).</summary>
        public void ResetTrigger(int id) { pending.RemoveAll(p => p.fresh && p.parameter == id); }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value)
        {
            bools.TryGetValue(id, out bool old);
            bools[id] = value;
            if (value && !old) Fire(id);
        }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;

        private void Fire(int id)
        {
            var c = runtimeAnimatorController;
            if (c == null) return;
            foreach (var s in c.stateBehaviours)
                if (s.parameter == id) pending.Add(new Pending { remaining = 0f, state = s, parameter = id });
            foreach (var e in c.clipEvents)
                if (e.parameter == id) pending.Add(new Pending { remaining = e.delay, clip = e, parameter = id });
            if (busy.FindIndex(x => ReferenceEquals(x, this)) < 0) busy.Add(this);
        }

        /// <summary>Unity restarts an Animator's default state each time it is enabled: its entry state plays from the next tick.</summary>
        internal override void OnEngineEnabled() => enabledSinceTick.Add(this);

        internal override void OnEngineCloned(Func<Object, Object> remap)
        {
            base.OnEngineCloned(remap);
            floats = new Dictionary<int, float>(floats);
            ints = new Dictionary<int, int>(ints);
            bools = new Dictionary<int, bool>(bools);
            pending = new List<Pending>();
        }

        /// <summary>Host hook, once per frame: advances animator time and legacy Animation states, runs due clip events.</summary>
        internal static void Tick(float dt, float unscaledDt)
        {
            var live = new HashSet<Animator>(Object.LiveComponents<Animator>(), ReferenceEqualityComparer.Instance);
            foreach (var a in live)
                if (enabledSinceTick.Contains(a)) a.Fire(RuntimeAnimatorController.EntryState);
            enabledSinceTick.Clear();
            foreach (var a in busy.ToArray())
            {
                if (live.Contains(a) && a.isActiveAndEnabled)
                    a.Advance((a.updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDt : dt) * a.speed);
                else
                {
                    // A disabled, inactive or destroyed Animator is reset, as Unity does.
                    a.pending.Clear();
                }
                if (a.pending.Count == 0) busy.RemoveAll(x => ReferenceEquals(x, a));
            }
            Animation.TickAll(dt);
        }

        private void Advance(float step)
        {
            var due = new List<Pending>();
            foreach (var p in pending)
            {
                p.fresh = false;
                p.remaining -= step;
                if (p.remaining <= 0f) due.Add(p);
            }
            foreach (var p in due)
            {
                pending.Remove(p);
                if (this == null || !isActiveAndEnabled) return;
                if (p.state != null)
                {
                    try { p.state.behaviour.OnStateEnter(this, new AnimatorStateInfo { shortNameHash = p.parameter }, 0); }
                    catch (Exception e) { Engine.Report(e); }
                }
                else
                    CallEvent(p.clip.methodName, p.clip.argument);
            }
        }

        private void CallEvent(string methodName, object argument)
        {
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = Find(mb.GetType(), methodName);
                if (m == null) continue;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(argument, ps[0].ParameterType) };
                try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
                catch (Exception e) { Engine.Report(e); }
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) return m;
            return null;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
