// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent / UnityEvent<T0> with runtime
// listeners and serialized (inspector) persistent calls that Instantiate remaps like Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>One inspector-wired call: a target Object, a method name and an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;     // null: none; an Object argument is remapped by Instantiate like the target

        // Calls target.methodName (any access; declared in its type or a base) with the fixed argument, else with the
        // event's own arguments, else with none.
        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            MethodInfo best = null;
            for (Type t = target.GetType(); t != null && best == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName) continue;
                    int n = m.GetParameters().Length;
                    if (argument != null ? n == 1 : (n == eventArgs.Length || n == 0))
                    {
                        if (best == null || n > best.GetParameters().Length) best = m;
                    }
                }
            }
            if (best == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            var ps = best.GetParameters();
            object[] args;
            if (ps.Length == 0) args = null;
            else if (argument != null) args = new[] { Animator.Convert(argument, ps[0].ParameterType) };
            else args = eventArgs;
            best.Invoke(best.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Runtime listeners live outside the event's fields, so Instantiate does not copy them (as in Unity).
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtime = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        internal List<Delegate> Listeners => runtime.GetOrCreateValue(this);

        /// <summary>Host API: wires a call as the inspector would (kept in serialized data, so Instantiate remaps its target).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var c in m_PersistentCalls.ToArray()) c.Invoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Listeners.Add(call); }

        /// <summary>Persistent calls first, then runtime listeners (Unity's order).</summary>
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (var l in Listeners.ToArray()) ((UnityAction)l)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in Listeners.ToArray()) ((UnityAction<T0>)l)(arg0);
        }
    }
}
