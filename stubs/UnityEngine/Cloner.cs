// Stand-in for Unity's Instantiate copy: new component instances (so field initializers run), then
// the serialized fields (public and [SerializeField]) copied over; references inside the copied
// hierarchy point at the copies, references to assets and outside objects stay; persistent event
// listeners are re-pointed, listeners added at run time are not copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be copied here; Unity's Instantiate also copies
            // other Objects, such as a ScriptableObject.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            EngineHost.building++;
            try {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map) {
                    if (pair.Key is Component) {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                if (parent != null) {
                    copy.transform.SetParent(parent, worldPositionStays);
                }
                if (position.HasValue) {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            } finally {
                EngineHost.building--;
            }
            if (copy.activeInHierarchy && copy.InScene) {
                EngineHost.AwakeTree(copy);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components) {
                if (!(c is Transform)) {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = copy;
                    copy.components.Add(n);
                    map[c] = n;
                }
            }
            if (parent != null) {
                copy.transform.SetParent(parent, false);
            }
            foreach (Transform child in source.transform.children) {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value;
                    if (Serialized(f) && CopyValue(f.GetValue(from), out value, map)) {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        /// <summary>False for what Unity does not serialize (dictionaries, delegates ...): the copy keeps its own value.</summary>
        static bool CopyValue(object value, out object result, Dictionary<Object, Object> map)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) {
                return true;
            }
            Object obj = value as Object;
            if (obj != null) {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) {
                    result = mapped;
                }
                return true;
            }
            UnityEventBase ev = value as UnityEventBase;
            if (ev != null) {
                UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(ev.GetType());
                foreach (PersistentCall call in ev.persistentCalls) {
                    Object target;
                    if (!map.TryGetValue(call.target, out target)) {
                        target = call.target;
                    }
                    copy.persistentCalls.Add(new PersistentCall { target = target, method = call.method, argument = call.argument });
                }
                result = copy;
                return true;
            }
            Type type = value.GetType();
            if (type.IsArray) {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) {
                    object element;
                    CopyValue(source.GetValue(i), out element, map);
                    array.SetValue(element, i);
                }
                result = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) {
                    object element;
                    CopyValue(item, out element, map);
                    list.Add(element);
                }
                result = list;
                return true;
            }
            // A struct is kept as it is, so an Object reference inside it is not re-pointed at the
            // copy, while Unity remaps references inside serialized structs as well.
            if (type.IsValueType) {
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(value is IDictionary)) {
                object copy = FormatterServices.GetUninitializedObject(type);
                for (Type t = type; t != null; t = t.BaseType) {
                    // Every instance field of the class is copied, non-public and [NonSerialized]
                    // ones included, while Unity copies only the serialized fields of such a
                    // class.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object fieldValue;
                        CopyValue(f.GetValue(value), out fieldValue, map);
                        f.SetValue(copy, fieldValue);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
