// Stand-in for UnityEngine.Resources (Unity engine): assets are JSON files at
// <AppContext.BaseDirectory>/Resources/<path>.json naming their class in "$type"; host prefabs are registered
// with EngineHost.RegisterAsset. Also the JSON field reader shared with JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        // Unity's Resources paths are case-insensitive.
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, string> files;   // asset path -> JSON file
        private static readonly HashSet<object> assets = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        private static Dictionary<string, string> Files()
        {
            if (files != null) return files;
            files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (Directory.Exists(Root))
                foreach (var f in Directory.GetFiles(Root, "*.json", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    files[rel.Substring(0, rel.Length - ".json".Length)] = f;
                }
            return files;
        }

        internal static bool IsAsset(Object o) => assets.Contains(o);

        /// <summary>
        /// Casts whatever Load finds, so a path whose object is not a T gives null; Unity instead
        /// searches the assets at that path for one of type T.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            path = Normalize(path);
            if (registered.TryGetValue(path, out var reg) && reg) return reg;
            if (cache.TryGetValue(path, out var hit) && hit) return hit;
            if (!Files().TryGetValue(path, out string file)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            if (!doc.RootElement.TryGetProperty("$type", out var typeName))
                throw new InvalidDataException("Resources/" + path + ".json has no \"$type\"");
            Type type = JsonFields.FindType(typeName.GetString())
                ?? throw new InvalidDataException("Resources/" + path + ".json: unknown type " + typeName.GetString());
            var obj = (Object)FieldRules.NewInstance(type);
            obj.name = Path.GetFileName(path);
            cache[path] = obj;
            assets.Add(obj);
            JsonFields.Read(doc.RootElement, obj, "Resources/" + path);
            if (obj is ScriptableObject so) Engine.AddScriptable(so, true);
            return obj;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = Normalize(path);
            // Only keys under path/ count, so a path that names an asset file matches nothing
            // here; Unity also returns the assets of that file.
            string prefix = path.Length == 0 ? "" : path + "/";
            var paths = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var key in Files().Keys.Concat(registered.Keys))
                if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) paths.Add(key);
            return paths.Select(Load).OfType<T>().ToArray();
        }

        /// <summary>A JSON string that stands for an Object: a registered or Resources asset, else an art placeholder.</summary>
        internal static Object Resolve(string path, Type type, string context)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Object o = Load(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) o = go.GetComponent(type);
            if (o != null && type.IsInstanceOfType(o)) return o;
            bool art = FieldRules.IsStub(type) && !type.IsAbstract && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
            if (o == null && art)
            {
                if (!placeholders.TryGetValue((type, path), out var p))
                {
                    p = (Object)FieldRules.NewInstance(type);
                    p.name = path;
                    placeholders[(type, path)] = p;
                }
                return p;
            }
            Debug.LogWarning(context + ": \"" + path + "\" is not a " + type.Name + " asset");
            return null;
        }

        internal static void Reset()
        {
            registered.Clear();
            cache.Clear();
            assets.Clear();
            placeholders.Clear();
            files = null;
        }
    }

    /// <summary>Sets serialized fields from JSON (Resources assets and JsonUtility.FromJson).</summary>
    internal static class JsonFields
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var t)) return t;
                var order = new List<Assembly>();
                try { order.Add(Assembly.Load("Game")); } catch (Exception) { }
                order.Add(typeof(Object).Assembly);
                order.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => !order.Contains(a)));
                foreach (var asm in order)
                {
                    Type[] all;
                    try { all = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                    t = all.FirstOrDefault(c => (c.Name == name || c.FullName == name) && !c.IsGenericTypeDefinition);
                    if (t != null) break;
                }
                if (t != null) types[name] = t;
                return t;
            }
        }

        internal static void Read(JsonElement json, object target, string context)
        {
            var fields = FieldRules.Fields(target.GetType());
            foreach (var prop in json.EnumerateObject())
            {
                if (prop.Name == "$type") continue;
                var f = fields.FirstOrDefault(x => x.Name == prop.Name);
                // An unknown field logs a warning here; Unity's JsonUtility.FromJson skips it
                // silently.
                if (f == null) { Debug.LogWarning(context + ": no serialized field " + target.GetType().Name + "." + prop.Name); continue; }
                f.SetValue(target, Value(prop.Value, f.FieldType, context + "." + prop.Name));
            }
            FieldRules.FillDefaults(target);
        }

        internal static object Value(JsonElement e, Type type, string context)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.ValueKind == JsonValueKind.True;
            if (type.IsPrimitive)
            {
                object n = e.ValueKind == JsonValueKind.String ? e.GetString()
                    : type == typeof(float) || type == typeof(double) ? e.GetDouble()
                    : e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                return Convert.ChangeType(n, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
                return e.ValueKind == JsonValueKind.String ? Resources.Resolve(e.GetString(), type, context) : null;
            if (type.IsArray)
            {
                Type el = type.GetElementType();
                var items = e.EnumerateArray().Select(x => Value(x, el, context)).ToArray();
                var arr = Array.CreateInstance(el, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in e.EnumerateArray()) list.Add(Value(x, type.GetGenericArguments()[0], context));
                return list;
            }
            object obj = FieldRules.NewInstance(type);
            Read(e, obj, context);
            return obj;
        }
    }
}
