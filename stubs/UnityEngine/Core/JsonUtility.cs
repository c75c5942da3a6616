// Stand-in for UnityEngine.JsonUtility (Unity engine): public and [SerializeField] fields, nested
// [Serializable] classes, arrays and List<T>, with ISerializationCallbackReceiver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return (T)Read(JsonNode.Parse(json), typeof(T));
        }

        private static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            // Unity never serializes readonly fields. This stub has no such check, so a public or
            // [SerializeField] readonly field is written out and set again when read.
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        list.Insert(0, f);
            return list;
        }

        private static JsonNode Write(object v)
        {
            if (v == null) return null;
            if (v is string s) return JsonValue.Create(s);
            if (v is bool b) return JsonValue.Create(b);
            if (v is Enum) return JsonValue.Create(Convert.ToInt32(v));
            if (v.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(v));
            if (v is IList list)
            {
                var arr = new JsonArray();
                foreach (var e in list) arr.Add(Write(e));
                return arr;
            }
            if (v is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            var o = new JsonObject();
            foreach (var f in Fields(v.GetType())) o[f.Name] = Write(f.GetValue(v));
            return o;
        }

        private static object Read(JsonNode n, Type t)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n.GetValue<string>();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (int)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
            if (t.IsArray)
            {
                var arr = n.AsArray();
                var a = Array.CreateInstance(t.GetElementType(), arr.Count);
                for (int i = 0; i < arr.Count; i++) a.SetValue(Read(arr[i], t.GetElementType()), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in n.AsArray()) l.Add(Read(e, t.GetGenericArguments()[0]));
                return l;
            }
            object obj = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            var o = n.AsObject();
            foreach (var f in Fields(t))
                if (o.TryGetPropertyValue(f.Name, out var fn)) f.SetValue(obj, Read(fn, f.FieldType));
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            return obj;
        }
    }
}
