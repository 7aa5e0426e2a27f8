// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, the scripts' base classes (no engine runs here).
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Its name is its GameObject's name.</summary>
    public class Component : Object
    {
        GameObject _gameObject;

        internal void SetOwner(GameObject owner)
        {
            _gameObject = owner;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return (object)_gameObject == null ? null : _gameObject.transform; }
        }

        public override string name
        {
            get { return (object)_gameObject == null ? base.name : _gameObject.name; }
            set
            {
                if ((object)_gameObject == null)
                    base.name = value;
                else
                    _gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        /// <summary>This object first, then its parents; inactive objects are skipped unless asked.</summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            _gameObject.SendMessage(methodName, value);
        }

        /// <summary>Called on the shallow copy that Instantiate makes for the clone's object.</summary>
        internal virtual void ResetForClone(GameObject owner)
        {
            _gameObject = owner;
            destroyed = false;
        }

        internal void DestroyComponent()
        {
            if ((object)_gameObject != null && _gameObject.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted: '" + name + "'.");
                return;
            }
            if (this is MonoBehaviour mb && mb.awakened)
                EngineHost.Call(mb, "OnDestroy");
            if ((object)_gameObject != null)
                _gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    /// <summary>A component that can be switched off; a disabled script gets no Start/Update/LateUpdate/OnGUI.</summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the game's scripts. The engine stand-in calls Awake, Start, Update, LateUpdate,
    /// OnGUI and OnDestroy by name (EngineHost), and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; the rest runs on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        internal override void ResetForClone(GameObject owner)
        {
            base.ResetForClone(owner);
            awakened = false;
            started = false;
        }
    }
}
