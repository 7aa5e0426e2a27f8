// Stand-in for the Unity engine: EngineHost, the host-side frame loop, scene list and message dispatch (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part, driven by the host (example/ and tests): frames, scene loads, reset.
    /// Scripts get Awake (when added to, or instantiated on, an active scene object, or when their
    /// object first becomes active), Start once before their first Update, then each frame Update,
    /// coroutines, LateUpdate and OnGUI; OnDestroy when destroyed after Awake. Only active, enabled,
    /// live scene objects get calls. An exception thrown by one of these calls is logged (as the
    /// engine does, and also to Console.Error) and the frame goes on.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        /// <summary>Runs one frame: time moves on by deltaTime, then Awake/Start, Update, coroutines, LateUpdate, OnGUI.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            GameObject[] objects = scene.ToArray();

            foreach (MonoBehaviour mb in Live(objects))
            {
                if (!mb.awakened)
                    Awake(mb);
            }
            foreach (MonoBehaviour mb in Live(objects))
            {
                if (mb.enabled && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            CallAll(objects, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.IsReady)
                    co.Step();
            }
            coroutines.RemoveAll(co => co.done);

            CallAll(objects, "LateUpdate");

            GUILayout.BeginPass();
            CallAll(objects, "OnGUI");
            GUILayout.EndPass();
        }

        public static void Frames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++)
                Frame(deltaTime);
        }

        /// <summary>Runs frames until at least seconds of game time have passed.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 30f)
        {
            double end = Time.exact + seconds - 1e-6;
            while (Time.exact < end)
                Frame(deltaTime);
        }

        /// <summary>Like loading a new scene: destroys every root object not marked DontDestroyOnLoad.</summary>
        public static void LoadScene()
        {
            foreach (GameObject root in Roots())
            {
                if (!root.keepOnLoad)
                    Object.Destroy(root);
            }
        }

        /// <summary>Back to an empty engine: no scene objects, no coroutines, time 0, no GUI state, no cached resources.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots())
                Object.Destroy(root);
            scene.Clear();
            coroutines.Clear();
            Time.Reset();
            GUILayout.Reset();
            Resources.ClearCache();
        }

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return Roots(); }
        }

        /// <summary>The first scene object with this name, at any depth, active or not; null if none.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Roots())
            {
                var tree = new List<GameObject>();
                root.CollectTree(tree);
                GameObject found = tree.Find(go => go.name == name);
                if ((object)found != null)
                    return found;
            }
            return null;
        }

        static GameObject[] Roots()
        {
            return scene.FindAll(go => (object)go.transform.parent == null).ToArray();
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            scene.Remove(go);
        }

        /// <summary>The scripts of the objects that are live, active scene objects right now.</summary>
        static IEnumerable<MonoBehaviour> Live(GameObject[] objects)
        {
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && !go.destroyed && go.activeInHierarchy)
                        yield return mb;
                }
            }
        }

        static void CallAll(GameObject[] objects, string message)
        {
            foreach (MonoBehaviour mb in Live(objects))
            {
                if (mb.enabled && mb.started)
                    Call(mb, message);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awakened = true;
            Call(mb, "Awake");
        }

        /// <summary>Awakes the scripts of an object that became active, and of its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awakened && !mb.destroyed && go.activeInHierarchy)
                    Awake(mb);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                    Wake(child);
            }
        }

        /// <summary>After SetActive or a new parent: wake what became active, stop the coroutines of what went inactive.</summary>
        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (go.isAsset || active == wasActive)
                return;
            if (active)
            {
                Wake(go);
                return;
            }
            foreach (Coroutine co in coroutines)
            {
                for (Transform t = co.owner.transform; (object)t != null; t = t.parent)
                {
                    if ((object)t.gameObject == go)
                        co.Stop();
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new ArgumentNullException(nameof(routine));
            GameObject go = owner.gameObject;
            if (owner.destroyed || (object)go == null || go.destroyed || go.isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>Calls a parameterless message method by name; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo method = Array.Find(Methods(mb.GetType(), message), m => m.GetParameters().Length == 0);
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(mb, null);
                if (result is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("[engine] " + e);
            Debug.LogException(e);
        }

        /// <summary>
        /// SendMessage: every script of the object with a method of that name gets it, with value
        /// when the method takes one parameter. Exceptions reach the caller.
        /// </summary>
        internal static void SendMessage(GameObject go, string message, object value)
        {
            if (go.destroyed || go.isAsset || !go.activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                    continue;
                MethodInfo method = PickMethod(Methods(mb.GetType(), message), value);
                if (method == null)
                    continue;
                received = true;
                ParameterInfo[] ps = method.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                try
                {
                    method.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        static MethodInfo PickMethod(MethodInfo[] candidates, object value)
        {
            MethodInfo none = Array.Find(candidates, m => m.GetParameters().Length == 0);
            MethodInfo one = Array.Find(candidates, m =>
            {
                ParameterInfo[] ps = m.GetParameters();
                return ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value));
            });
            if (value != null)
                return one ?? none;
            return none ?? one;
        }

        /// <summary>Methods of that name declared on the script's class or its bases (any visibility), nearest first.</summary>
        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo[] found))
                return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition)
                        list.Add(m);
                }
            }
            found = list.ToArray();
            methods[key] = found;
            return found;
        }
    }
}
