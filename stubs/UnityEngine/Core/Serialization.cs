// Stand-in for the Unity engine: serialized fields (shared by Instantiate, Resources and JsonUtility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serial
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity's rule: public or [SerializeField], not readonly, not [NonSerialized], of a serializable type,
        // including private fields of base classes. The engine's own classes keep all their fields.
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsEngine(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)))
                        list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (IsEngine(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsElement(Type t) { return !t.IsArray && !IsList(t) && IsSerializable(t); }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Deep copy of serialized data; references to objects in map are replaced by their clones.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                Object m;
                return map != null && map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10 || (t.IsValueType && IsEngine(t))) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (!IsSerializable(t)) return v;
            object copy = t.IsValueType ? v : New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                if ((t = asm.GetType(name)) != null) break;
            typeCache[name] = t;
            return t;
        }

        // As Unity's deserializer leaves them: no null strings, arrays, lists or serializable class fields.
        internal static void FillDefaults(object o, int depth)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (IsEngine(f.DeclaringType) || typeof(Object).IsAssignableFrom(t) || depth > 10) continue;
                object v = f.GetValue(o);
                if (v == null && t == typeof(string)) f.SetValue(o, "");
                else if (v == null && t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (v == null && (IsList(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t) || (!t.IsValueType && IsSerializable(t) && !IsEngine(t)))) f.SetValue(o, v = New(t));
                if (v != null && !t.IsValueType && !IsList(t) && !IsEngine(t) && t != typeof(string) && !t.IsArray) FillDefaults(v, depth + 1);
            }
        }

        // ---- JSON reading: {"field": value, ...} into an object ----

        internal static void Read(JsonElement e, object target)
        {
            Type t = target.GetType();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type") continue;
                FieldInfo f = Fields(t).Find(x => x.Name == p.Name);
                // Properties with a setter are also filled in this stub, and a key with no match
                // only logs a warning; Unity's JsonUtility reads fields only and silently ignores
                // unknown keys.
                PropertyInfo pi = f == null ? t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                if (f != null) f.SetValue(target, ReadValue(p.Value, f.FieldType));
                else if (pi != null && pi.GetSetMethod(true) != null) pi.GetSetMethod(true).Invoke(target, new[] { ReadValue(p.Value, pi.PropertyType) });
                else Debug.LogWarning("No serialized field '" + p.Name + "' in " + t.FullName);
            }
        }

        static object ReadValue(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.GetBoolean();
            // Enums can also be read from their names in this stub, ignoring case; Unity's
            // JsonUtility reads enums only as integers.
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
                return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (e.ValueKind == JsonValueKind.String) return Resources.LoadReference(e.GetString(), t);
                if (e.ValueKind != JsonValueKind.Object) return null;
                JsonElement tp;
                Type actual = e.TryGetProperty("type", out tp) ? FindType(tp.GetString()) : t;
                if (actual == null || !typeof(Object).IsAssignableFrom(actual)) return null;
                var inline = (Object)New(actual);
                Read(e, inline);
                return inline;
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array r = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray()) r.SetValue(ReadValue(x, et), i++);
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) r.Add(ReadValue(x, t.GetGenericArguments()[0]));
                return r;
            }
            if (e.ValueKind == JsonValueKind.Number)
            {
                // LayerMask and the like: built from an int by their implicit conversion.
                MethodInfo conv = Implicit(t, typeof(int), t);
                if (conv != null) return conv.Invoke(null, new object[] { e.GetInt32() });
            }
            object obj = New(t);
            Read(e, obj);
            if (!IsEngine(t)) FillDefaults(obj, 0);
            return obj;
        }

        static MethodInfo Implicit(Type owner, Type from, Type to)
        {
            foreach (MethodInfo m in owner.GetMethods(BindingFlags.Static | BindingFlags.Public))
                if (m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType == from) return m;
            return null;
        }

        // ---- JSON writing (JsonUtility.ToJson) ----

        internal static string Write(object obj, bool pretty)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty }))
                WriteValue(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteValue(Utf8JsonWriter w, object v, int depth)
        {
            Type t = v == null ? null : v.GetType();
            // A null string, array, list or serializable class field is written as JSON null in
            // this stub, whereas Unity's serializer has no null for these and writes empty or
            // default values instead.
            if (v == null || v is Delegate || depth > 10) w.WriteNullValue();
            else if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (v is float f) w.WriteNumberValue(f);
            else if (v is double d) w.WriteNumberValue(d);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (v is Object o && depth > 0)
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", o.GetInstanceID());
                w.WriteEndObject();
            }
            else if (v is IList list)
            {
                w.WriteStartArray();
                foreach (object x in list) WriteValue(w, x, depth + 1);
                w.WriteEndArray();
            }
            else if (Implicit(t, t, typeof(int)) is MethodInfo toInt)
                w.WriteNumberValue((int)toInt.Invoke(null, new[] { v }));
            else if (depth > 0 && !IsSerializable(t)) w.WriteNullValue();
            else
            {
                w.WriteStartObject();
                foreach (FieldInfo fi in Fields(t))
                {
                    w.WritePropertyName(fi.Name);
                    WriteValue(w, fi.GetValue(v), depth + 1);
                }
                w.WriteEndObject();
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : Serial.Write(obj, prettyPrint); }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            // This stub creates any type here, including MonoBehaviour and ScriptableObject types,
            // which Unity's FromJson rejects with an ArgumentException and leaves to
            // FromJsonOverwrite.
            object obj = Serial.New(type);
            using (JsonDocument doc = JsonDocument.Parse(json)) Serial.Read(doc.RootElement, obj);
            Serial.FillDefaults(obj, 0);
            return obj;
        }
    }

    // Assets are JSON files under <program dir>/Resources: {"type": "Full.Type.Name", "<field>": value, ...};
    // a .txt file loads as a TextAsset.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type fallback)
        {
            Object found;
            if (cache.TryGetValue(path, out found) && found) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string assetName = Path.GetFileName(path);
            if (File.Exists(file + ".json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
                {
                    JsonElement tp;
                    Type t = doc.RootElement.TryGetProperty("type", out tp) ? Serial.FindType(tp.GetString()) : fallback;
                    if (t == null || !typeof(Object).IsAssignableFrom(t))
                    {
                        Debug.LogError("Resources: unknown asset type in " + path + ".json");
                        return null;
                    }
                    var obj = (Object)Serial.New(t);
                    obj.m_Name = assetName;
                    cache[path] = obj;
                    Serial.Read(doc.RootElement, obj);
                    Serial.FillDefaults(obj, 0);
                    if (obj is ScriptableObject)
                    {
                        EngineHost.Call(obj, "Awake");
                        EngineHost.Call(obj, "OnEnable");
                    }
                    return obj;
                }
            }
            if (File.Exists(file + ".txt"))
            {
                var text = new TextAsset(File.ReadAllText(file + ".txt")) { name = assetName };
                cache[path] = text;
                return text;
            }
            return null;
        }

        // A string naming another asset: loaded from its file, or for art with no file, a blank placeholder.
        internal static Object LoadReference(string path, Type type)
        {
            Object o = Load(path, type);
            if (o != null && type.IsInstanceOfType(o)) return o;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)
                || type.IsAbstract || type == typeof(Object))
                return null;
            var placeholder = (Object)Serial.New(type);
            placeholder.m_Name = path;
            cache[path] = placeholder;
            return placeholder;
        }
    }
}
