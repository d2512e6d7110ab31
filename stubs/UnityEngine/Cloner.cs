// Stand-in for the Unity engine's Instantiate: copies a GameObject hierarchy the way Unity's serializer does.
// Only serialized fields are copied (public or [SerializeField], never delegates or events; [Serializable]
// classes by value), arrays and lists get their own copies, and references to objects inside the copied
// hierarchy point at their copies. The engine's own components (stand-ins) copy all their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            Component component = original as Component;
            GameObject go = component != null ? component.gameObject : original as GameObject;
            if (go == null)
                return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.suspendAwake++;
            GameObject copy;
            try
            {
                copy = createHierarchy(go, null, map);
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform))
                        copyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                copy.name = go.name + "(Clone)";
            }
            finally
            {
                Engine.suspendAwake--;
            }
            Engine.TryAwake(copy);
            return component != null ? map[component] : copy;
        }

        static GameObject createHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentInternal = parent;
            if (parent != null)
                parent.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                createHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void copyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)target).enabled = ((Behaviour)source).enabled;
                    continue;
                }
                bool engineType = t.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (f.IsInitOnly && !engineType))
                        continue;
                    if (!engineType && !serialized(f))
                        continue;
                    object value = copyValue(f.GetValue(source), map, engineType);
                    if (value != null || !f.FieldType.IsValueType)
                        f.SetValue(target, value);
                }
            }
        }

        static bool serialized(FieldInfo f)
        {
            if (f.IsNotSerialized)
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            Type t = f.FieldType;
            if (t.IsArray)
                t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                t = t.GetGenericArguments()[0];
            // A Dictionary field passes this test because Dictionary is marked serializable, so
            // this stub copies it; Unity does not serialize dictionaries, so in Unity the clone
            // keeps what its constructor set.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsSerializable;
        }

        static object copyValue(object value, Dictionary<Object, Object> map, bool engineType)
        {
            // A null field of a [Serializable] class stays null in the clone here, while Unity's
            // serializer gives such a field a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is ValueType)
                return value;
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(copyValue(array.GetValue(i), map, engineType), i);
                return copy;
            }
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dictionary)
                    copy[e.Key] = copyValue(e.Value, map, engineType);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(copyValue(item, map, engineType));
                return copy;
            }
            if (value is Delegate)
                return null;
            if (engineType || !value.GetType().IsSerializable)
                return value;
            object deep = Activator.CreateInstance(value.GetType(), true);
            copyFields(value, deep, value.GetType(), map);
            return deep;
        }
    }
}
