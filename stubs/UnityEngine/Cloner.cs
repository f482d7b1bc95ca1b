// Stand-in for Unity's serialization as Object.Instantiate and JsonUtility use it.
// Serialized fields: instance fields that are public or [SerializeField], not [NonSerialized], not
// readonly, of a serializable type: primitives, enums, strings, structs (Vector3, Color, ...),
// UnityEngine.Object references, [Serializable] plain classes, and one-dimensional arrays of those
// (multi-dimensional arrays, ArrayList, Hashtable, ... are not serialized, as in Unity).
// Cloning: the hierarchy with names, active flags, placements and all components; a script clone is
// made by its constructor (so field initializers run), then gets the serialized field values;
// references to objects or components inside the cloned hierarchy point at their clones, others stay
// shared; plain classes and arrays are copied deeply. Engine components copy their settings.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component source, Component copy)>();
            GameObject root;
            Engine.cloning++;
            try
            {
                root = CloneTree(original, null, map, pairs);
                root.name = original.name + "(Clone)";
                root.transform.position = position;
                root.transform.rotation = rotation;
                foreach (var (source, copy) in pairs)
                {
                    copy.CopyFrom(source);
                    if (source is MonoBehaviour) CopyFields(source, copy, map, 0);
                }
            }
            finally
            {
                Engine.cloning--;
            }
            if (root.activeInHierarchy) Engine.ActiveChanged(root, true);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            go.activeFlag = source.activeFlag;
            go.transform.CopyPlacement(source.transform);
            if (!(parent is null))
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in source.transform.children)
                if (!child.gameObject.destroyed)
                    CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(object source, object copy, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(copy, CopyValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var element = type.GetElementType();
                var result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
                return result;
            }
            if (depth >= 10) return null; // Unity's depth limit for nested plain classes
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // The serialized fields of type and its bases (up to MonoBehaviour / ScriptableObject).
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                        fields.Add(f);
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsValueType) return !t.IsGenericType;
            return IsPlainSerializableClass(t);
        }

        internal static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType
                && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }
    }
}
