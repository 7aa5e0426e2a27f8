// Stand-in for the Unity engine: the base Object (name, Instantiate, Destroy, null when destroyed) (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null and is false,
    /// as in the engine; otherwise equality is by reference.
    /// </summary>
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Clones a GameObject with its children and components (a Component: its GameObject, and
        /// returns the matching component). The clone is a scene object, even when the original is
        /// an asset from Resources.Load.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
                return (Object)original.MemberwiseClone();

            GameObject source = go ?? component.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            // The clone is a root that keeps the original's world placement.
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;

            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                    RemapFields(c, map);
            }

            EngineHost.Wake(clone);
            return go != null ? clone : map[component];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.layer = source.layer;
            clone.SetActiveRaw(source.activeSelf);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            if (parent != null)
                clone.transform.Attach(parent.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;

            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)c.MemberwiseClone();
                copy.ResetForClone(clone);
                clone.components.Add(copy);
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CloneTree(source.transform.GetChild(i).gameObject, clone, map);
            return clone;
        }

        /// <summary>
        /// Fields that point into the source tree point to the clone's parts; arrays and
        /// collections get their own shallow copy; events and delegates start empty, as the engine
        /// does not copy them.
        /// </summary>
        static void RemapFields(Component clone, Dictionary<Object, Object> map)
        {
            for (Type t = clone.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour))
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(clone);
                    if (value == null)
                        continue;
                    if (value is Delegate)
                    {
                        f.SetValue(clone, null);
                    }
                    else if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped))
                            f.SetValue(clone, mapped);
                    }
                    else
                    {
                        object copy = CopyCollection(value);
                        if (copy is IList list)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i] is Object item && map.TryGetValue(item, out Object mappedItem))
                                    list[i] = mappedItem;
                            }
                        }
                        if (!ReferenceEquals(copy, value))
                            f.SetValue(clone, copy);
                    }
                }
            }
        }

        static object CopyCollection(object value)
        {
            if (value is Array array)
                return array.Clone();
            Type t = value.GetType();
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                // List, Dictionary, HashSet, Queue... all have a copy constructor over an interface.
                foreach (ConstructorInfo ctor in t.GetConstructors())
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInterface && ps[0].ParameterType.IsInstanceOfType(value))
                        return ctor.Invoke(new[] { value });
                }
            }
            return value;
        }

        /// <summary>
        /// Destroys at once: a GameObject with its children and components (it leaves its parent),
        /// or a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
                return;
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
            else if (obj is Component c)
                c.DestroyComponent();
            else
                obj.destroyed = true;
        }

        /// <summary>
        /// Marks the object (a component: its GameObject) to survive EngineHost.LoadScene. As in the
        /// engine, only a root object is kept; a marked child goes with its root.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c)
                go = c.gameObject;
            if ((object)go != null)
                go.keepOnLoad = true;
        }
    }

    /// <summary>Marks a private field as set from a view (prefab) file.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
