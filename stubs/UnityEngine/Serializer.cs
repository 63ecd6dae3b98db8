// Stand-in for the Unity engine's serializer (Instantiate's copy, AddComponent's defaults and
// JsonUtility, which hands on to Newtonsoft.Json), written from the project's calls; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<System.Type, FieldInfo[]> fields = new Dictionary<System.Type, FieldInfo[]>();

        /// <summary>
        /// The fields the engine serializes: public or [SerializeField], of a serializable type.
        /// </summary>
        internal static FieldInfo[] Fields(System.Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found)) { return found; }
            List<FieldInfo> result = new List<FieldInfo>();
            for (System.Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                result.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
            }
            return fields[type] = result.ToArray();
        }

        private static bool Serializable(System.Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) { return true; }
            if (t.IsArray) { return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType()); }
            if (t.IsGenericType) { return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]); }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace?.StartsWith("System") != true;
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (FieldInfo field in Fields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), field.FieldType, map, 0));
                }
            }
            copy.name = source.name + "(Clone)";
            Register(copy);
            copy.transform.SetParentLocal(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Engine.Wake(copy);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, true) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.Attach(copy);
                map[component] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParentLocal(copy.transform);
            }
            return copy;
        }

        private static void Register(GameObject gameObject)
        {
            gameObject.prefab = false;
            Engine.Register(gameObject);
            foreach (Transform child in gameObject.transform.children) { Register(child.gameObject); }
        }

        private static object Copy(object value, System.Type type, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) { arrayCopy.SetValue(Copy(array.GetValue(i), type.GetElementType(), map, depth), i); }
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(type);
                    foreach (object item in list) { listCopy.Add(Copy(item, type.GetGenericArguments()[0], map, depth)); }
                    return listCopy;
                default:
                    object copy = Activator.CreateInstance(value.GetType(), true);
                    // Nested serializable objects are copied only down to eight levels, and deeper
                    // ones are left as new, empty instances. Unity's own serialization depth limit
                    // is ten.
                    if (depth < 8)
                    {
                        foreach (FieldInfo field in Fields(value.GetType())) { field.SetValue(copy, Copy(field.GetValue(value), field.FieldType, map, depth + 1)); }
                    }
                    return copy;
            }
        }

        /// <summary>
        /// A serialized list, array, string or [Serializable] object left null starts empty.
        /// </summary>
        internal static void FillEmpty(object target, int depth = 0)
        {
            foreach (FieldInfo field in Fields(target.GetType()).Where(f => f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(f.FieldType)))
            {
                System.Type t = field.FieldType;
                object empty = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : depth < 8 ? Activator.CreateInstance(t, true) : null;
                if (empty != null && !t.IsArray && !(empty is IList) && !(empty is string)) { FillEmpty(empty, depth + 1); }
                field.SetValue(target, empty);
            }
        }
    }

    public static class JsonUtility
    {
        private class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(System.Type objectType) => Serializer.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
