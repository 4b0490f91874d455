// Stand-in for Unity's serialization rules (Unity engine): which fields are serialized, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class FieldRules
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly stubs = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsStub(Type t) => t.Assembly == stubs;

        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(ValueType);

        /// <summary>The fields copied and read from JSON: Unity's serialized fields for game types, every
        /// instance field for stand-in types; from the type up to the engine base classes.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (IsStub(t) ? !f.IsLiteral : IsSerialized(f)) list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral &&
            ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false)) &&
            CanSerialize(f.FieldType, true);

        internal static bool CanSerialize(Type t, bool allowCollections)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollections && CanSerialize(t.GetGenericArguments()[0], false);
            if (IsStub(t)) return !t.IsInterface;
            if (t.Assembly == typeof(object).Assembly) return false;
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface;
        }

        /// <summary>Unity never leaves a serialized string, array, List or serializable class null.</summary>
        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth < 7 && t.IsClass && !typeof(Object).IsAssignableFrom(t) && !IsStub(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(t);
                FillDefaults(o, depth + 1);
                return o;
            }
            return null;
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            Type type = target.GetType();
            if (IsStub(type)) return;
            foreach (var f in Fields(type))
                if (f.GetValue(target) == null)
                {
                    object d = DefaultFor(f.FieldType, depth);
                    if (d != null) f.SetValue(target, d);
                }
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---------------- deep copy ----------------

        /// <summary>Copies the serialized fields of src into dst (same type).</summary>
        internal static void CopyFields(object src, object dst, Func<Object, Object> remap, Dictionary<object, object> seen)
        {
            bool game = !IsStub(src.GetType());
            foreach (var f in Fields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), remap, seen);
                if (v == null && game) v = DefaultFor(f.FieldType, 0);
                f.SetValue(dst, v);
            }
        }

        internal static object CopyValue(object value, Func<Object, Object> remap, Dictionary<object, object> seen)
        {
            if (value == null) return null;
            if (value is Object o) return remap(o);
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (t.IsValueType && (IsStub(t) || t.Assembly == typeof(object).Assembly)) return value;
            if (!t.IsValueType && seen.TryGetValue(value, out object done)) return done;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                seen[value] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), remap, seen), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                seen[value] = copy;
                foreach (var item in (IList)value) copy.Add(CopyValue(item, remap, seen));
                return copy;
            }
            if (t.IsValueType || IsStub(t) || (t.IsSerializable && t.Assembly != typeof(object).Assembly))
            {
                object copy = NewInstance(t);
                if (!t.IsValueType) seen[value] = copy;
                CopyFields(value, copy, remap, seen);
                return copy;
            }
            return value;
        }
    }

    /// <summary>Object.Instantiate: deep copy of a GameObject hierarchy, a ScriptableObject or another Object.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Func<Object, Object> remap = o => o != null && map.TryGetValue(o, out var n) ? n : o;

            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                Object copy = (Object)FieldRules.NewInstance(original.GetType());
                map[original] = copy;
                FieldRules.CopyFields(original, copy, remap, seen);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Engine.AddScriptable(so);
                return copy;
            }

            Engine.suspend++;
            GameObject root;
            var pairs = new List<(Component src, Component dst)>();
            try
            {
                root = CloneTree(srcRoot, map, pairs);
                foreach (var (src, dst) in pairs)
                {
                    FieldRules.CopyFields(src, dst, remap, seen);
                    if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
                }
                root.name = srcRoot.name + "(Clone)";
                Transform rt = root.transform, st = srcRoot.transform;
                // When placed is true the parent argument is never applied, so the clone stays at
                // the scene root with position and rotation taken as world values; Unity's
                // Instantiate with a position, rotation and parent puts the clone under that
                // parent at the given world pose.
                if (placed)
                {
                    rt.localPosition = position;
                    rt.localRotation = rotation;
                }
                else if (parent != null)
                {
                    rt.SetParentRaw(parent);
                    rt.localPosition = st.localPosition;
                    rt.localRotation = st.localRotation;
                }
                else
                {
                    rt.localPosition = st.position;
                    rt.localRotation = st.rotation;
                }
                rt.localScale = st.localScale;
                foreach (var (_, dst) in pairs) dst.OnEngineCloned(remap);
            }
            finally { Engine.suspend--; }
            Engine.Refresh(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map, pairs);
                cg.transform.SetParentRaw(go.transform);
                cg.transform.localPosition = child.localPosition;
                cg.transform.localRotation = child.localRotation;
                cg.transform.localScale = child.localScale;
            }
            return go;
        }
    }
}
