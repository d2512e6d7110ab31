// The host's part: starts a scene as pressing Play on it would, runs frames, feeds typed input, prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>The persistent data folder used when none is given (outside the repo).</summary>
    public static readonly string DefaultDataDir = Path.Combine(Path.GetTempPath(), "mummy-data");

    /// <summary>Resets the engine, registers the scenes and starts the game in <paramref name="scene"/>.</summary>
    public static void Start(string scene = "Loader", string dataDir = null)
    {
        // The name is checked before any engine call, so an unknown scene throws with the list of
        // valid names and nothing has been reset yet.
        if (Array.IndexOf(Scenes.Names, scene) < 0)
            throw new ArgumentException("unknown scene '" + scene + "' (one of " + string.Join(", ", Scenes.Names) + ")");

        // The invariant culture is set for new threads and for the current one, so numbers
        // formatted or parsed on them use '.' as the decimal separator whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

        Engine.Reset();
        // A null folder falls back to the temp folder; CreateDirectory does nothing when the
        // folder exists, so data saved by earlier runs stays.
        dataDir = dataDir ?? DefaultDataDir;
        Directory.CreateDirectory(dataDir);
        Engine.PersistentDataPath = dataDir;

        Scenes.RegisterAll();
        Engine.LoadFirstScene(scene);
        // Three frames run after loading so the scene's start-up work runs before the first screen
        // is printed; Frames stops early if the game quits.
        Frames(3);
    }

    /// <summary>Runs one command line; returns what it reports followed by the screen.</summary>
    public static string Execute(string commandLine)
    {
        string report = Run(commandLine.Trim());
        // A command with nothing to report gives just the screen; otherwise the report line comes
        // first.
        return report == null ? Screen() : report + "\n" + Screen();
    }

    /// <summary>Ends the game as quitting the app does (OnApplicationQuit runs: the player's data is saved).</summary>
    public static void Quit()
    {
        // Application.Quit is only called when the game has not already asked to quit, so a quit
        // is not run twice.
        if (!Engine.QuitRequested)
            Application.Quit();
    }

    static Vector3 Centre
    {
        // The screen centre in pixels, e.g. (640, 360, 0) on a 1280x720 screen; Click and Swipe
        // start here.
        get { return new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0); }
    }

    static string Run(string line)
    {
        // Splits on runs of spaces or tabs; a blank line gives no words and so no report, just the
        // screen.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return null;
        try
        {
            // Command names match in any case; arguments keep theirs, so the name given to tap
            // must match the object's name exactly.
            switch (w[0].ToLowerInvariant())
            {
                case "wait":
                    // The number goes to Engine.Run; a missing or non-numeric value throws
                    // FormatException and becomes the "bad number" report.
                    Engine.Run(Number(w, 1));
                    return null;
                case "tap":
                    if (w.Length < 2)
                        return "usage: tap NAME [N]";
                    // N is parsed as a float and cut to an int, so "2.7" picks the second match;
                    // without N the first match is used.
                    return Tap(w[1], w.Length > 2 ? (int)Number(w, 2) : 1);
                case "swipe":
                    return Swipe(w.Length > 1 ? w[1].ToLowerInvariant() : "");
                case "press":
                    // press, move and release each run one frame, so a drag can be built one step
                    // at a time.
                    Engine.PressMouse(0, Point(w));
                    Frames(1);
                    return null;
                case "move":
                    Engine.MoveMouse(Point(w));
                    Frames(1);
                    return null;
                case "release":
                    Engine.ReleaseMouse(0);
                    Frames(1);
                    return null;
                case "click":
                    Click(0);
                    return null;
                // shake is a click of button 1, the right mouse button, at the centre.
                case "shake":
                    Click(1);
                    return null;
                case "key":
                    KeyCode key;
                    // Key names parse without regard to case, e.g. "space" gives KeyCode.Space;
                    // two frames then run.
                    if (w.Length < 2 || !Enum.TryParse(w[1], true, out key))
                        return "unknown key: " + (w.Length < 2 ? "(none)" : w[1]);
                    Engine.PressKey(key);
                    Frames(2);
                    return null;
                // show changes nothing; Execute still prints the screen after it.
                case "show":
                    return null;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (FormatException)
        {
            // Only FormatException is caught, so a missing or bad number becomes a report while
            // any other exception reaches the caller.
            return "bad number in: " + line;
        }
    }

    /// <summary>A button down and up at the centre, a frame each.</summary>
    static void Click(int button)
    {
        Engine.PressMouse(button, Centre);
        Frames(1);
        Engine.ReleaseMouse(button);
        Frames(1);
    }

    static void Frames(int n)
    {
        // The loop stops as soon as the game asks to quit, so no frame runs after quitting.
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
            Engine.Frame();
    }

    static float Number(string[] w, int i)
    {
        // A missing argument throws the same exception as a bad one, so Run reports both as a bad
        // number.
        if (w.Length <= i)
            throw new FormatException();
        return float.Parse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    static Vector3 Point(string[] w)
    {
        return new Vector3(Number(w, 1), Number(w, 2), 0);
    }

    /// <summary>NGUI's part: OnClick to the n-th active object of that name whose collider is enabled.</summary>
    static string Tap(string name, int n)
    {
        int found = 0;
        // The loop runs over a copy of the scene list, so objects the OnClick handler adds or
        // removes don't disturb it.
        foreach (GameObject go in new List<GameObject>(Engine.SceneObjects))
        {
            if (go == null || !go.activeInHierarchy || go.name != name)
                continue;
            Collider c = go.GetComponent<Collider>();
            // found counts only matching objects with an enabled collider; with n = 2 the first
            // match raises found to 1 and is skipped, and the second raises it to 2 and gets
            // OnClick.
            if (c == null || !c.enabled || ++found < n)
                continue;
            go.SendMessage("OnClick");
            Frames(1);
            return null;
        }
        return "no tappable object " + name + (n > 1 ? " #" + n : "") + " (active, collider enabled)";
    }

    /// <summary>Left button pressed at the centre, dragged a quarter of the screen, released: three frames.</summary>
    static string Swipe(string dir)
    {
        Vector3 d;
        switch (dir)
        {
            // A quarter of the screen each way: on 1280x720, left moves -320 in x and up moves
            // +180 in y.
            case "left": d = new Vector3(-UnityEngine.Screen.width / 4f, 0, 0); break;
            case "right": d = new Vector3(UnityEngine.Screen.width / 4f, 0, 0); break;
            case "up": d = new Vector3(0, UnityEngine.Screen.height / 4f, 0); break;
            case "down": d = new Vector3(0, -UnityEngine.Screen.height / 4f, 0); break;
            default: return "usage: swipe left|right|up|down";
        }
        Engine.PressMouse(0, Centre);
        Frames(1);
        Engine.MoveMouse(Centre + d);
        Frames(1);
        Engine.ReleaseMouse(0);
        Frames(1);
        return null;
    }

    /// <summary>Time, screen class, popup, visible labels and sprites, the runner's position.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        string screen = "none";
        // Each link is checked so the screen still prints when the app, its UI manager or a
        // current screen is missing; the screen then stays "none".
        if (MainApp.Instance != null && MainApp.AppUIManager != null && MainApp.AppUIManager.currentScreen != null)
            screen = MainApp.AppUIManager.currentScreen.GetType().Name;

        string popup = "none";
        var labels = new List<string>();
        var sprites = new List<string>();
        // Only the first active popup found is named, while every enabled label with text and
        // every enabled sprite with a name is listed.
        foreach (GameObject go in Engine.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy)
                continue;
            PopupBase p = go.GetComponent<PopupBase>();
            if (p != null && popup == "none")
                popup = p.GetType().Name;
            UILabel l = go.GetComponent<UILabel>();
            if (l != null && l.enabled && !string.IsNullOrEmpty(l.text))
                labels.Add("  " + go.name + ": " + l.text.Replace("\r", "").Replace("\n", "\\n"));
            UISprite s = go.GetComponent<UISprite>();
            if (s != null && s.enabled && !string.IsNullOrEmpty(s.spriteName))
                sprites.Add("  " + go.name + " [" + s.spriteName + "]");
        }

        // Real time and scaled game time are both printed; they differ whenever the time scale
        // isn't 1.
        sb.Append(string.Format(CultureInfo.InvariantCulture, "time {0:0.00} (scaled {1:0.00}) | screen {2} | popup {3}",
                                Time.realtimeSinceStartup, Time.time, screen, popup));
        foreach (string s in labels)
            sb.Append('\n').Append(s);
        foreach (string s in sprites)
            sb.Append('\n').Append(s);
        // The runner's position is added only when an object named RunnerPlayer exists, with four
        // decimals.
        GameObject player = GameObject.Find("RunnerPlayer");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            sb.Append(string.Format(CultureInfo.InvariantCulture, "\n  RunnerPlayer at ({0:0.0000}, {1:0.0000}, {2:0.0000})", p.x, p.y, p.z));
        }
        return sb.ToString();
    }
}
