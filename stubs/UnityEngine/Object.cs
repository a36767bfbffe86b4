// Stand-in for UnityEngine.Object and ScriptableObject: destroyed objects compare equal to null,
// and Instantiate clones a hierarchy the way Unity's serializer does (new components, serialized
// fields copied deep, references inside the clone pointing at the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, position, rotation, parent);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null);

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unlike Unity, which warns and does nothing when the target is not a root object or a
            // component on one, this stub marks the root of the target's hierarchy to be kept.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(srcGo, null, map);
            clone.objName = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            var t = clone.transform;
            if (parent != null) t.SetParent(parent, position.HasValue);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            Host.Wake(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType(), false) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelf;
            map[src] = go; map[src.transform] = go.transform;
            if (parent != null) go.transform.AttachTo(parent);
            foreach (var c in src.components.Skip(1))
                map[c] = go.AddComponentInternal(c.GetType(), false);
            foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Unity's serialization rules: public or [SerializeField], not static, readonly or [NonSerialized].
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields)) fieldCache[type] = fields = FindSerializedFields(type).ToArray();
            return fields;
        }

        static IEnumerable<FieldInfo> FindSerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        yield return f;
        }

        /// <summary>
        /// This stub accepts any struct, and arrays or lists whose elements are themselves arrays
        /// or lists. Unity serializes only its built-in structs and structs marked Serializable,
        /// and does not serialize nested collections.
        /// </summary>
        static bool IsSerializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && IsSerializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 10) return v;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            var copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth);
            return copy;
        }

        // What Unity's serializer leaves in a new component: no null strings, lists, arrays or
        // serializable class instances.
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                if (!t.IsArray && !(v is string) && !(v is IList)) FillDefaults(v, depth + 1);
                f.SetValue(obj, v);
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object, so no Awake or OnEnable message is sent, while
        /// Unity sends both to a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
