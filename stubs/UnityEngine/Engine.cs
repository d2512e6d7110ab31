// Stand-in for the Unity engine's player loop: the one static world of scene objects, the frame loop
// (Start, Update, Invoke, coroutines, end of frame, scene loads, destroys) and the host's hooks
// (scene builders, Resources assets, input, quit) that the example program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<GameObject> assetObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> built;
        static int building;
        internal static int suspendAwake;
        static bool inEndOfFrame;
        static string pendingLoad;
        static AsyncOperation pendingOperation;
        static List<Action> inputNextFrame = new List<Action>();
        static List<Action> inputFrameAfter = new List<Action>();
        static string persistentDataPath;
        static string dataPath;

        public static readonly List<string> Logs = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static IEnumerable<GameObject> SceneObjects { get { return sceneObjects.Where(go => !go.destroyed).ToArray(); } }

        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                    persistentDataPath = Path.Combine(Path.GetTempPath(), "mummy-data");
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set { persistentDataPath = value; }
        }

        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
                        {
                            dataPath = Path.Combine(dir.FullName, "src", "Assets");
                            break;
                        }
                }
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.Concat(assetObjects))
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            sceneObjects.Clear();
            assetObjects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            assets.Clear();
            Logs.Clear();
            AudioSource.all.Clear();
            inputNextFrame.Clear();
            inputFrameAfter.Clear();
            Input.Clear();
            Time.Clear();
            Application.loadedLevelNameValue = "";
            QuitRequested = false;
            pendingLoad = null;
            building = suspendAwake = 0;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        public static void MakeAsset(GameObject root)
        {
            root.asset = true;
            moveToAssets(root);
        }

        static void moveToAssets(GameObject go)
        {
            if (sceneObjects.Remove(go))
                assetObjects.Add(go);
            foreach (Transform child in go.transform.children)
                moveToAssets(child.gameObject);
        }

        public static void LoadFirstScene(string name)
        {
            Application.loadedLevelNameValue = name;
            build(name);
        }

        /// <summary>
        /// Time moves in fixed steps of 1/30 s, unlike Unity's varying frame time, and the duration
        /// is rounded to whole frames, so Run(1f) runs 30 frames.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Frame();
        }

        public static void PressMouse(int button, Vector3 position)
        {
            inputNextFrame.Add(() => { Input.mousePositionValue = position; Input.mouseDown[button] = Input.mouseHeld[button] = true; });
        }
        public static void MoveMouse(Vector3 position) { inputNextFrame.Add(() => Input.mousePositionValue = position); }
        public static void ReleaseMouse(int button)
        {
            inputNextFrame.Add(() => { Input.mouseUp[button] = true; Input.mouseHeld[button] = false; });
        }
        public static void PressKey(KeyCode key)
        {
            inputNextFrame.Add(() => { Input.keysDown.Add(key); Input.keysHeld.Add(key); });
            inputFrameAfter.Add(() => { Input.keysUp.Add(key); Input.keysHeld.Remove(key); });
        }

        /// <summary>
        /// Runs, in order: time and audio, queued input, Start, Update, due Invokes, coroutines,
        /// end-of-frame coroutines, a pending scene load, then queued destroys; no FixedUpdate or
        /// LateUpdate is called here, unlike Unity's player loop.
        /// </summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            AudioSource.AdvanceAll(FrameTime);

            Input.NewFrame();
            foreach (Action a in inputNextFrame)
                a();
            inputNextFrame = inputFrameAfter;
            inputFrameAfter = new List<Action>();

            foreach (MonoBehaviour b in behaviours())
                if (b.awakened && !b.started && b.enabled && live(b))
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }

            foreach (MonoBehaviour b in behaviours())
                if (b.started && b.enabled && live(b))
                    Call(b, "Update", null, false);

            foreach (Invocation i in invokes.ToArray())
                if (Time.time >= i.time - 1E-05f)
                {
                    invokes.Remove(i);
                    if (i.owner)
                        Call(i.owner, i.method, null, false);
                }

            runCoroutines();

            inEndOfFrame = true;
            runCoroutines();
            inEndOfFrame = false;

            // A load requested by LoadLevelAsync completes at the end of the same frame, so its
            // isDone turns true at once, whereas Unity loads over later frames.
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                load(name);
                pendingOperation.isDone = true;
            }

            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
        }

        static bool live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
            if (building > 0)
                built.Add(go);
        }

        static void build(string name)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            List<GameObject> outer = built;
            built = new List<GameObject>();
            List<GameObject> created = built;
            building++;
            try
            {
                builder();
            }
            finally
            {
                building--;
                built = outer;
            }
            foreach (GameObject go in created)
                TryAwake(go);
        }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            pendingLoad = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void load(string name)
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parentInternal == null && !go.kept)
                    DestroyNow(go);
            Application.loadedLevelNameValue = name;
            build(name);
        }

        internal static void Quit()
        {
            if (QuitRequested)
                return;
            foreach (MonoBehaviour b in behaviours())
                if (b.awakened && !b.destroyed)
                    Call(b, "OnApplicationQuit", null, false);
            QuitRequested = true;
        }

        internal static void TryAwake(GameObject go)
        {
            if (building > 0 || suspendAwake > 0 || go.destroyed || go.isAsset || !go.activeInHierarchy)
                return;
            awakeHierarchy(go);
        }

        static void awakeHierarchy(GameObject go)
        {
            if (!go.active || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awakened && !b.destroyed)
                {
                    b.awakened = true;
                    Call(b, "Awake", null, false);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                awakeHierarchy(child.gameObject);
        }

        internal static void OnDeactivated(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                if (!c.done && c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    destroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentInternal != null)
                    go.transform.parentInternal.children.Remove(go.transform);
                sceneObjects.Remove(go);
                assetObjects.Remove(go);
                return;
            }
            Component component = o as Component;
            if (component is Transform)
                Debug.LogError("Destroying the transform component is not permitted.");
            else if (component != null)
            {
                destroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
                o.destroyed = true;
        }

        static void destroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awakened)
                Call(b, "OnDestroy", null, false);
            c.destroyed = true;
            foreach (Coroutine r in coroutines)
                if (r.owner == (object)c)
                    r.done = true;
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        // finds a method by name in the type or its bases, any visibility
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo any = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
                        continue;
                    if ((m.GetParameters().Length == 1) == withArgument)
                    {
                        found = m;
                        break;
                    }
                    if (any == null)
                        any = m;
                }
            // Falls back to a same-named method of the other arity. A one-parameter handler is
            // therefore still called without an argument and gets null, or the default for a value
            // type, where Unity reports that the parameter count does not match.
            found = found ?? any;
            methods[key] = found;
            return found;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
                return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
            return value;
        }

        // calls a method by name on a component, as SendMessage and the player loop do; errors are logged
        internal static bool Call(Component target, string name, object value, bool withArgument)
        {
            MethodInfo method = FindMethod(target.GetType(), name, withArgument);
            if (method == null)
                return false;
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { Convert(value, method.GetParameters()[0].ParameterType) };
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator && target is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            step(c);
            return c;
        }

        static void step(Coroutine c)
        {
            bool moved;
            try
            {
                moved = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            if (c.done)
                return;
            if (!moved)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.wait = y;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.resumeFrame = Time.frameCount + (c.endOfFrame && !inEndOfFrame ? 0 : 1);
            if (y is WaitForSeconds)
                c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator)
                c.wait = StartCoroutine(c.owner, (IEnumerator)y, null);
        }

        static bool ready(Coroutine c)
        {
            if (c.endOfFrame != inEndOfFrame || Time.frameCount < c.resumeFrame)
                return false;
            if (c.wait is WaitForSeconds)
                return Time.time >= c.resumeTime - 1E-05f;
            if (c.wait is Coroutine)
                return ((Coroutine)c.wait).done;
            if (c.wait is AsyncOperation)
                return ((AsyncOperation)c.wait).isDone;
            return true;
        }

        static void runCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (ready(c))
                    step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }
    }
}
