// Stand-in for the Unity engine: GameObject, a named node holding a Transform and components (no engine runs here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene (or, when made by Resources.Load, an asset: a template that gets no
    /// engine calls and is not in the scene).
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform _transform;
        bool _activeSelf = true;
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        bool dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = new Transform();
            _transform.SetOwner(this);
            components.Add(_transform);
            if (!asset)
                EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return _activeSelf && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            EngineHost.ActivityChanged(this, wasActive);
        }

        internal void SetActiveRaw(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component; on an active scene object its Awake runs at once.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent: '" + componentType + "' is not a component type.");
            if (componentType == typeof(Transform))
                throw new ArgumentException("AddComponent: a GameObject always has exactly one Transform.");
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.SetOwner(this);
            components.Add(component);
            if (!isAsset && activeInHierarchy && component is MonoBehaviour mb)
                EngineHost.Awake(mb);
            return component;
        }

        /// <summary>The first component that is a T (a class or an interface), or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        /// <summary>Depth first, this object first; inactive objects are skipped unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
                CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    found.Add(t);
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                GameObject child = _transform.GetChild(i).gameObject;
                if (includeInactive || child.activeSelf)
                    child.CollectComponents(found, includeInactive);
            }
        }

        /// <summary>
        /// Calls the named method (any visibility) on every script of this object that has it,
        /// with value when the method takes a parameter. Inactive objects get nothing.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            EngineHost.SendMessage(this, methodName, value);
        }

        /// <summary>This object and everything under it, depth first.</summary>
        internal void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            for (int i = 0; i < _transform.childCount; i++)
                _transform.GetChild(i).gameObject.CollectTree(tree);
        }

        internal void DestroyTree()
        {
            if (dying)
                return;
            if (isAsset)
            {
                Debug.LogError("Destroying assets is not permitted: '" + name + "'.");
                return;
            }
            var tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject go in tree)
                go.dying = true;
            // OnDestroy runs while everything is still alive, as in the engine.
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awakened)
                        EngineHost.Call(mb, "OnDestroy");
                }
            }
            _transform.Detach();
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
                EngineHost.Unregister(go);
            }
        }
    }
}
