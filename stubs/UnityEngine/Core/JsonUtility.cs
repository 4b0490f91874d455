// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of serialized fields (public and [SerializeField]).
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using var doc = JsonDocument.Parse(json);
            object obj = FieldRules.NewInstance(typeof(T));
            JsonFields.Read(doc.RootElement, obj, "JsonUtility");
            return (T)obj;
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in FieldRules.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type type)
        {
            switch (v)
            {
                case null when type == typeof(string): w.WriteStringValue(""); break;
                case null when typeof(Object).IsAssignableFrom(type):
                    w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); break;
                case null when typeof(IList).IsAssignableFrom(type): w.WriteStartArray(); w.WriteEndArray(); break;
                // A null field of a class type is written as JSON null here; Unity's serializer
                // writes a default-constructed object instead.
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case Object o:
                    w.WriteStartObject(); w.WriteNumber("instanceID", o.GetInstanceID()); w.WriteEndObject(); break;
                case IList list:
                    w.WriteStartArray();
                    Type el = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                    foreach (var item in list) WriteValue(w, item, el);
                    w.WriteEndArray();
                    break;
                default:
                    if (v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(v));
                    else WriteObject(w, v);
                    break;
            }
        }
    }
}
