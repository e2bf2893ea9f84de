// STAND-IN for the Unity engine (not Unity's code): JsonUtility with Unity's rules for the scripts'
// records: public fields only, a null string written as "", and a text that is not a JSON object
// refused with ArgumentException.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            var fields = Fields(obj.GetType()).Select(f => "\"" + f.Name + "\":" + (prettyPrint ? " " : "") + Value(f.GetValue(obj), f.FieldType));
            return prettyPrint ? "{\n    " + string.Join(",\n    ", fields) + "\n}" : "{" + string.Join(",", fields) + "}";
        }

        public static T FromJson<T>(string json)
        {
            JsonElement root;
            try { root = JsonDocument.Parse(json).RootElement; }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (root.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");

            var obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            // Only string, bool, int and float fields are read here, and Unity also fills arrays,
            // lists and nested serializable objects, which stay at their defaults in this stub.
            foreach (var field in Fields(typeof(T)))
            {
                if (!root.TryGetProperty(field.Name, out var value)) continue;
                var type = field.FieldType;
                if (type == typeof(string)) field.SetValue(obj, value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText());
                else if (type == typeof(bool)) field.SetValue(obj, value.GetBoolean());
                else if (type == typeof(int)) field.SetValue(obj, (int)value.GetDouble());
                else if (type == typeof(float)) field.SetValue(obj, (float)value.GetDouble());
            }
            return (T)obj;
        }

        private static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Instance | BindingFlags.Public);

        private static string Value(object value, Type type)
        {
            if (type == typeof(string)) return JsonSerializer.Serialize((string)value ?? "");
            if (type == typeof(bool)) return (bool)value ? "true" : "false";
            if (type == typeof(float)) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            // Other field types become plain text here, not the nested JSON that Unity writes.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
