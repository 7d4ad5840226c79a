// Stand-in for Unity's JsonUtility and its serialization rules (which fields count), for building and running the game's scripts outside Unity.
// Serialized fields: public or [SerializeField] instance fields that are not static, readonly or [NonSerialized];
// values: numbers, bools, strings, enums (as numbers), arrays and List<T>, [Serializable] classes and structs
// (Vector2, Vector3, Color as {"x":..}); references to Unity objects are written as {"instanceID":0} and never read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsSystemType(Type t)
        {
            string ns = t.Namespace ?? "";
            return t.Assembly == typeof(object).Assembly || ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)
                || ns.StartsWith("Microsoft.", StringComparison.Ordinal);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !IsSystemType(t);
        }

        internal static bool IsSerializableStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false)
                && !IsSystemType(t);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (IsList(t)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<Type> chain = new List<Type>();
            for (Type t = type; !Cloner.IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(short)
                || t == typeof(byte) || t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte)
                || t == typeof(decimal);
        }
    }

    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            Overwrite(json, objectToOverwrite);
        }

        private static object Overwrite(string json, object target)
        {
            if (string.IsNullOrEmpty(json)) return target;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must be an object");
                ReadInto(target, target.GetType(), doc.RootElement);
            }
            return target;
        }

        private static bool IsWritable(Type t)
        {
            if (t == typeof(string) || t == typeof(bool) || t.IsEnum || Serialization.IsNumber(t)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            Type e = Serialization.ElementType(t);
            if (e != null) return IsWritable(e);
            return Serialization.IsSerializableClass(t) || Serialization.IsSerializableStruct(t);
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serialization.SerializedFields(type))
            {
                if (!IsWritable(f.FieldType)) continue;
                if (depth >= MaxDepth && (Serialization.IsSerializableClass(f.FieldType) || Serialization.ElementType(f.FieldType) != null)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (t.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (t == typeof(float)) w.WriteNumberValue((float)value);
                else w.WriteNumberValue(d);
            }
            else if (t == typeof(decimal))
            {
                w.WriteNumberValue((decimal)value);
            }
            else if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
            }
            else if (Serialization.IsNumber(t))
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(t))
            {
                // Every reference gets ID 0 here, where Unity writes the referenced object's
                // actual instance ID.
                w.WriteStartObject();
                w.WriteNumber("instanceID", 0);
                w.WriteEndObject();
            }
            else if (Serialization.ElementType(t) != null)
            {
                Type e = Serialization.ElementType(t);
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) WriteValue(w, item, e, depth + 1);
                }
                w.WriteEndArray();
            }
            else
            {
                WriteObject(w, value ?? Serialization.NewInstance(t), t, depth + 1);
            }
        }

        private static void ReadInto(object target, Type type, JsonElement obj)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(type))
            {
                JsonElement el;
                if (!obj.TryGetProperty(f.Name, out el)) continue;
                f.SetValue(target, ReadValue(el, f.FieldType, f.GetValue(target)));
            }
        }

        private static object ReadValue(JsonElement el, Type t, object existing)
        {
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (el.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
            if (t == typeof(bool))
            {
                if (el.ValueKind == JsonValueKind.True) return true;
                if (el.ValueKind == JsonValueKind.False) return false;
                if (el.ValueKind == JsonValueKind.Number) return el.GetDouble() != 0;
                return existing;
            }
            if (t.IsEnum)
            {
                if (el.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, el.GetInt64());
                if (el.ValueKind == JsonValueKind.String) return Enum.Parse(t, el.GetString());
                return existing;
            }
            if (Serialization.IsNumber(t))
            {
                if (el.ValueKind == JsonValueKind.Number)
                {
                    if (t == typeof(decimal)) return el.GetDecimal();
                    if (t == typeof(ulong)) return el.GetUInt64();
                    if (t == typeof(long)) return el.GetInt64();
                    if (t == typeof(float)) return el.GetSingle();
                    return Convert.ChangeType(el.GetDouble(), t, CultureInfo.InvariantCulture);
                }
                if (el.ValueKind == JsonValueKind.String)
                {
                    double d = double.Parse(el.GetString(), CultureInfo.InvariantCulture);
                    return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                }
                return existing;
            }
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                if (el.ValueKind != JsonValueKind.Array) return existing;
                List<object> items = new List<object>();
                foreach (JsonElement item in el.EnumerateArray()) items.Add(ReadValue(item, e, null));
                return PrefabLoader.MakeCollection(t, e, items);
            }
            if (Serialization.IsSerializableClass(t) || Serialization.IsSerializableStruct(t))
            {
                if (el.ValueKind != JsonValueKind.Object) return existing;
                object target = existing ?? Serialization.NewInstance(t);
                ReadInto(target, t, el);
                return target;
            }
            return existing;
        }
    }
}
