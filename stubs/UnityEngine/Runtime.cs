// Stand-in for the Unity engine (UnityEngine.dll): Time, Input, Screen, Application, Resources, Debug,
// the attributes and the enums the game names. Input and time are set by the host's frame loop (Engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float realStep)
        {
            frameCount++;
            unscaledDeltaTime = realStep;
            // No cap is applied, unlike Unity, which limits deltaTime to Time.maximumDeltaTime
            // after a long frame.
            deltaTime = realStep * timeScale;
            time += deltaTime;
            realtimeSinceStartup += realStep;
        }

        internal static void Clear()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3], mouseUp = new bool[3];
        internal static Vector3 mousePositionValue;
        internal static Vector3 accelerationValue;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        public static Vector3 mousePosition { get { return mousePositionValue; } }
        public static Vector3 acceleration { get { return accelerationValue; } }
        /// <summary>
        /// Always an empty array, so no touch ever arrives, unlike Unity, which reports the touches
        /// of the current frame.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }

        internal static void NewFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
        }

        internal static void Clear()
        {
            NewFrame();
            keysHeld.Clear();
            Array.Clear(mouseHeld, 0, 3);
            mousePositionValue = accelerationValue = Vector3.zero;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 960 whatever the window, unlike Unity, which reports the real screen
        /// size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 960; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        internal static string loadedLevelNameValue = "";

        /// <summary>
        /// Always WindowsEditor, whatever the host really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevelAsync(name); }
        public static void LoadLevel(string name) { Engine.LoadLevelAsync(name); }
        public static void Quit() { Engine.Quit(); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            if (Engine.assets.TryGetValue(path, out asset))
                return asset;
            if (Engine.DataPath == null)
                return null;
            string folder = Path.Combine(Engine.DataPath, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return Engine.assets.Where(a => a.Key.StartsWith(prefix)).OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => a.Value).OfType<T>().ToArray();
        }
    }

    public static class Debug
    {
        static void write(string kind, object message)
        {
            string line = kind + ": " + message;
            Engine.Logs.Add(line);
            Console.Error.WriteLine(line);
        }
        public static void Log(object message) { write("Log", message); }
        /// <summary>
        /// The context object is ignored; in Unity it marks the object the message refers to in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { write("Log", message); }
        public static void LogError(object message) { write("Error", message); }
        public static void LogError(object message, Object context) { write("Error", message); }
        public static void LogException(Exception exception) { write("Exception", exception); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
