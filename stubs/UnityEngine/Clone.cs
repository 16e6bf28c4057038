// Stand-in for Unity's Instantiate: copies an object tree with its serialized fields, pointing references at the copies.
// User classes copy public and [SerializeField] fields; stand-in classes (this assembly) copy every field not
// [NonSerialized]. Arrays, lists, [Serializable] classes and stand-in classes are copied deeply, delegates never;
// references to objects inside the copied tree go to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class StandIn
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)NewInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { Send(copy, "Awake"); Send(copy, "OnEnable"); }
                return copy;
            }
            Suspend();
            try
            {
                GameObject root = CloneTree(source, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && c != c.m_gameObject.m_transform) CopyFields(c, (Object)pair.Value, map);
                root.name = source.name + "(Clone)";
                Transform t = root.m_transform;
                if (position.HasValue) { t.m_localPosition = position.Value; t.m_localRotation = rotation.Value; }
                if (parent != null) t.SetParent(parent, worldSpace);
                return (Object)map[original];
            }
            finally { Resume(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags, m_active = src.m_active };
            Transform st = src.m_transform, t = go.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_components)
            {
                if (c == st) continue;
                var copy = (Component)NewInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_children)
            {
                Transform ct = CloneTree(child.gameObject, map).m_transform;
                ct.m_parent = t;
                t.m_children.Add(ct);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(Transform)
                 && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = CopyValue(f.GetValue(src), map, standIn, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool standIn, int depth)
        {
            if (v == null) return null;
            Type type = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (type.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                // An element that is not copied leaves null in its slot. So an array of a type
                // Unity would not serialize comes out as nulls of the same length, where Unity
                // does not copy the field at all.
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, standIn, depth); copy.SetValue(e == Skip ? null : e, i); }
                return copy;
            }
            // Lists and arrays nested in one another are copied deeply here. Unity does not
            // serialize nested collections, so its clone does not copy them.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) { object e = CopyValue(item, map, standIn, depth); copy.Add(e == Skip ? null : e); }
                return copy;
            }
            if ((type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly)
                && !(v is Delegate) && !(v is IEnumerable) && depth < 10)
            {
                object copy = NewInstance(type);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            if (standIn && v is IDictionary && type.IsGenericType) return Activator.CreateInstance(type, v);
            return standIn && !(v is Delegate) ? v : Skip;
        }
    }
}
