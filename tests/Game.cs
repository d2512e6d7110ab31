// Shared setup for the tests: a fresh data folder, the game started in a scene as the host does it,
// runs driven by frames and commands, screen lookups and reflection on private members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Game
{
    public static string DataDir;

    /// <summary>Starts the game in the scene with a fresh data folder; <paramref name="seed"/> writes the player's saved data first.</summary>
    public static void Start(string scene, Action<PlayerData> seed = null)
    {
        // Statics keep their values between tests in one process, so every start puts back the
        // ones the tests change.
        Config.IsDevelop = false;
        Config._comicsPlay = false;
        RunnerConfig.CurrentFireBallCount = 0;
        RunnerConfig.ComicsTheme = Enumerators.ComicsType.Intro;
        UnityEngine.Random.seed = 1;

        // Each start gets a new folder, so no test sees another's saved file. Without a seed the
        // game starts with no saved file at all.
        DataDir = Path.Combine(Path.GetTempPath(), "mummy-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        if (seed != null)
        {
            var data = new PlayerData();
            seed(data);
            // This is set before saving so the seeded file lands in DataDir, the folder Host.Start
            // is given.
            Engine.PersistentDataPath = DataDir;
            DiskTools.SaveFileBinary(data, "Player");
        }
        Host.Start(scene, DataDir);
    }

    /// <summary>A run started from the main menu's Play with the tutorial done; without obstacles unless asked.</summary>
    public static void Run(Action<PlayerData> seed = null, bool obstacles = false, int randomSeed = 1)
    {
        // TutorialCompleted is set before the caller's seed runs, so a seed can still turn it off.
        Start("MainMenu", d => { d.TutorialCompleted = true; if (seed != null) seed(d); });
        if (!obstacles)
            RunnerConfig.NoObstacleSectionsCountOnStart = 100000;
        // The seed is set again after the menu has started, so whatever the run draws after Play
        // depends on randomSeed alone.
        UnityEngine.Random.seed = randomSeed;
        Do("tap PlayButton");
        Wait(1.2f);
        Assert.Equal("RunnerGameUI", ScreenName);
    }

    /// <summary>The saved player data in the test's data folder.</summary>
    public static PlayerData Saved()
    {
        Engine.PersistentDataPath = DataDir;
        return DiskTools.LoadFileBinary<PlayerData>("Player");
    }

    public static string Do(params string[] commands)
    {
        string screen = null;
        foreach (string c in commands)
        {
            screen = Host.Execute(c);
            // A command aimed at a name with nothing to tap fails the test here instead of passing
            // unnoticed.
            Assert.DoesNotContain("no tappable object", screen);
        }
        return screen;
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    /// <summary>Runs frames until the condition holds (false if it never did within the time).</summary>
    public static bool Until(Func<bool> condition, float maxSeconds = 30f)
    {
        // The condition is checked before each frame and once more after the last. For example, 30
        // s at a frame time of 0.02 s allows 1500 frames.
        for (int i = 0; i < maxSeconds / Engine.FrameTime; i++)
        {
            if (condition())
                return true;
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>The values a function gives frame by frame, repeats left out.</summary>
    public static List<string> Watch(Func<string> value, float seconds)
    {
        var seen = new List<string>();
        // The condition always answers false, so every second is run. A sequence such as 3, 3, 2,
        // 2, 1 is kept as 3, 2, 1.
        Until(() => { string v = value(); if (seen.Count == 0 || seen[seen.Count - 1] != v) seen.Add(v); return false; }, seconds);
        return seen;
    }

    public static PlayerData Stats { get { return MainApp.DataManager.PlayerStats; } }
    public static string ScreenName { get { return MainApp.AppUIManager.currentScreen.GetType().Name; } }
    public static string Popup { get { var p = Component<PopupBase>(); return p == null ? "none" : p.GetType().Name; } }

    public static GameObject Find(string name)
    {
        return Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public static string Label(string name)
    {
        GameObject go = Find(name);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    public static int Count(string name) { return Engine.SceneObjects.Count(g => g.activeInHierarchy && g.name == name); }

    /// <summary>Sprite names of the active objects of that name.</summary>
    public static string[] Sprites(string name)
    {
        return Engine.SceneObjects.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<UISprite>().spriteName).ToArray();
    }

    public static T Component<T>() where T : Component
    {
        return Engine.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    // ---- the runner
    public static RunnerGameUI Runner { get { return (RunnerGameUI)MainApp.AppUIManager.currentScreen; } }
    public static Transform Player { get { return GameObject.Find("RunnerPlayer").transform; } }
    public static SectionsController Sections { get { return (SectionsController)Get(Runner.RunnerPlayerManager, "_sectionController"); } }
    public static bool Effect(Enumerators.SpecialEffectType type) { return SpecialEffectsActivityManager.Instance.CheckEffectActivity(type); }

    /// <summary>Runs until the girl reaches z (or a popup stops the run).</summary>
    public static void RunTo(float z)
    {
        // A popup also ends the wait, since the run stops and z would never be reached.
        Until(() => Player.position.z >= z || MainApp.PopupManager.HasAnyPopup(), 60f);
    }

    /// <summary>Plays the tutorial's steps <paramref name="from"/> to <paramref name="to"/> (1 to 6) as the player should; returns the hint shown at each.</summary>
    public static List<string> Tutorial(int from, int to)
    {
        var moves = new[]
        {
            new { z = 0.20f, commands = new[] { "swipe right" } },                          // roots on the left and middle
            new { z = 0.33f, commands = new[] { "swipe left", "wait 0.5", "swipe left" } }, // branches on the middle and right
            new { z = 0.545f, commands = new[] { "swipe up" } },                            // roots on the three lanes
            new { z = 0.705f, commands = new[] { "swipe down" } },                          // branches on the left and middle
            new { z = 0.83f, commands = new[] { "tap FireBallButton" } },                   // jaws on the three lanes
            new { z = 1.0f, commands = new[] { "shake" } },                                 // a spider clown on the girl
        };
        var hints = new List<string>();
        // from and to are 1-based and inclusive, while moves is indexed from 0.
        for (int i = from - 1; i < to; i++)
        {
            RunTo(moves[i].z);
            Assert.Equal("none", Popup);
            string[] hint = Sprites("AnimateMe");
            hints.Add(hint.Length == 1 ? hint[0] : string.Join("+", hint));
            Do(moves[i].commands);
        }
        return hints;
    }

    // ---- reflection
    public static object Get(object target, string field)
    {
        return FieldOf(target.GetType(), field).GetValue(target);
    }

    static FieldInfo FieldOf(Type t, string field)
    {
        // This walks up the base types because GetField never returns a private field declared in
        // a base class.
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
                return f;
        }
        throw new MissingFieldException(field);
    }
}
