// Stand-in for UnityEngine.JsonUtility: FromJsonOverwrite fills an object's serialized fields (see
// Cloner: public or [SerializeField]) by name from a JSON object: numbers, bools, strings, structs
// such as Vector3 {"x","y","z"} and Color {"r","g","b","a"}, [Serializable] classes, and arrays of
// those. Unknown keys are ignored; missing keys leave the field as it is.
using System;
using System.Collections;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var document = JsonDocument.Parse(json);
            Fill(objectToOverwrite, document.RootElement);
        }

        static void Fill(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (var field in Cloner.SerializedFields(target.GetType()))
                if (json.TryGetProperty(field.Name, out var value) && TryRead(value, field.FieldType, field.GetValue(target), out var result))
                    field.SetValue(target, result);
        }

        static bool TryRead(JsonElement json, Type type, object existing, out object result)
        {
            result = null;
            switch (json.ValueKind)
            {
                case JsonValueKind.Number:
                    if (type == typeof(bool)) result = json.GetDouble() != 0;
                    else if (type.IsPrimitive) result = Convert.ChangeType(json.TryGetInt64(out var whole) ? whole : json.GetDouble(), type);
                    return result != null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (type != typeof(bool)) return false;
                    result = json.GetBoolean();
                    return true;
                case JsonValueKind.String:
                    if (type == typeof(string)) result = json.GetString();
                    return result != null;
                case JsonValueKind.Array:
                    return TryReadArray(json, type, out result);
                case JsonValueKind.Object:
                    if (typeof(Object).IsAssignableFrom(type)) return false;
                    if (!type.IsValueType && !Cloner.IsPlainSerializableClass(type)) return false;
                    result = existing ?? Activator.CreateInstance(type, true);
                    Fill(result, json);
                    return true;
                default:
                    return false;
            }
        }

        static bool TryReadArray(JsonElement json, Type type, out object result)
        {
            result = null;
            // Only arrays are read here, so a List<T> field is left unchanged, while Unity's
            // JsonUtility fills lists as well.
            if (!type.IsArray) return false;
            Type element = type.GetElementType();
            var items = new ArrayList();
            foreach (var item in json.EnumerateArray())
                items.Add(TryRead(item, element, null, out var value) ? value : (element.IsValueType ? Activator.CreateInstance(element) : null));
            var array = Array.CreateInstance(element, items.Count);
            items.CopyTo(array);
            result = array;
            return true;
        }
    }
}
