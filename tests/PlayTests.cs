// The game played as the host runs it, scene by scene and feature by feature.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives whole scenes the way a player would, through the Game helper. Game.Start or Game.Run
/// loads a scene, optionally after a delegate edits the player's data. Game.Do feeds scripted steps
/// such as "tap", "swipe", "press"/"release", "key", "shake", "click" and "wait", and Game.Wait,
/// Until, Watch and RunTo advance time. Results are read back from UI labels and sprites, the open
/// popup, Game.Stats, RunnerConfig statics and the Engine's logs, scene objects and quit flag.
/// Tests that change statics such as Config.IsDevelop, Engine.DataPath, the current culture or
/// config values restore them in finally blocks, because those values outlive the scene.
/// </summary>
public class PlayTests
{
    [Fact]
    public void Loader_ShowsItsTwoTextsThenTheMainMenu_AClickSkipsToIt()
    {
        Game.Start("Loader");
        // Watch samples the expression for 14 seconds. The expected array lists each shown value
        // once, in order. The loading label is preferred, and the screen name stands in whenever
        // no loading label exists.
        var shown = Game.Watch(() => Game.Label("LoadingLabel") ?? Game.ScreenName, 14f);
        Assert.Equal(new[] { "Dedicated to our mums", "Mummy", "LoaderUI", "MainMenuUI" }, shown);
        Assert.NotNull(Game.Find("PlayButton"));

        // A second load checks the skip: one click after 1 s reaches MainMenu within another 1.5
        // s, far sooner than the 14 s the full sequence was watched for.
        Game.Start("Loader");
        Game.Do("wait 1", "click", "wait 1.5");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(Game.Find("PlayButton"));
    }

    [Fact]
    public void MainMenuPlay_ShowsThePrologueOnTheFirstPlayOnly_ThenTheRunner()
    {
        Game.Start("MainMenu");
        // Only this run sets the flag. The run below does not set it again and expects no movie
        // call, so the first Play must not leave the prologue armed for the next one.
        Config._comicsPlay = true;
        Game.Do("tap PlayButton");
        // The movie call is seen only as the engine's log line, and the runner scene follows it
        // once the wait has passed.
        Assert.Contains("Log: Handheld.PlayFullScreenMovie: MummyPrologue.mp4", Engine.Logs);
        Game.Wait(1.5f);
        Assert.Equal("GameRunner", Application.loadedLevelName);
        Assert.Equal("RunnerGameUI", Game.ScreenName);

        Game.Start("MainMenu");
        Game.Do("tap PlayButton", "wait 1.5");
        Assert.DoesNotContain(Engine.Logs, l => l.Contains("PlayFullScreenMovie"));
        Assert.Equal("RunnerGameUI", Game.ScreenName);
    }

    [Fact]
    public void Store_BuyAndUpgradeSpendDrops_TooFewChangeNothing_BackCloses()
    {
        // The delegate edits the player data before the scene loads, so the store opens with 150
        // drops.
        Game.Start("MainMenu", d => d.TotalHoneyDropsCount = 150);
        Game.Do("tap StoreButton", "wait 1.5");
        Assert.Equal("PopupStore", Game.Popup);
        Assert.Equal("150", Game.Label("TotalHoneyDrops"));
        Assert.Equal("Fire Rune", Game.Label("ItemNameLabel"));

        // A buy costs 10 drops (150 → 140) and adds one Fire Rune. The stats and both labels
        // change on the same tap, with no wait needed.
        Game.Do("tap BuyButtonCallback");
        Assert.Equal(140, Game.Stats.TotalHoneyDropsCount);
        Assert.Equal(1, Game.Stats.BuyableRunesCount[(int)Enumerators.BuyableRuneType.FireRune]);
        Assert.Equal("1", Game.Label("RuneCount"));
        Assert.Equal("140", Game.Label("TotalHoneyDrops"));

        // The first upgrade costs 100 (140 → 40) and moves the upgrade index to 1. The price label
        // then shows the next level's 200.
        Game.Do("tap UpgradeButtonCallback");
        Assert.Equal(40, Game.Stats.TotalHoneyDropsCount);
        Assert.Equal(1, Game.Stats.BuyableRunesUpgradeIndexes[(int)Enumerators.BuyableRuneType.FireRune]);
        Assert.Equal("200", Game.Label("UpgradePriceLabel"));

        Game.Do("tap UpgradeButtonCallback");     // 200 > 40 drops
        // A refused upgrade leaves both the drops and the level as they were, and marks the
        // upgrade label red.
        Assert.Equal(40, Game.Stats.TotalHoneyDropsCount);
        Assert.Equal(1, Game.Stats.BuyableRunesUpgradeIndexes[(int)Enumerators.BuyableRuneType.FireRune]);
        Assert.Equal(Color.red, Game.Find("UpgradeButtonCallbackLabel").GetComponent<UILabel>().color);

        // The store closes after its 2.5 s exit. A Settings tap opening its popup proves the
        // closed store left no popup blocking the menu.
        Game.Do("tap BackButton", "wait 2.5");
        Assert.Equal("none", Game.Popup);
        Assert.False(MainApp.PopupManager.HasAnyPopup());
        Game.Do("tap SettingsButton");              // the menu's buttons work again
        Assert.True(MainApp.PopupManager.HasPopup(Enumerators.PopupType.Settings));
    }

    [Fact]
    public void Settings_SlidersSetMusicSoundAndHorror_AndTheOnOffLabelsFollow()
    {
        Game.Start("MainMenu");
        Game.Do("wait 1.5", "tap SettingsButton", "wait 1.5");
        Assert.Equal("PopupSettings", Game.Popup);
        // The on and off colours are captured from the skin before any change. Later asserts
        // compare against them instead of fixed colours: the active label of each pair takes the
        // "on" colour.
        Color on = Game.Find("MusicOn").GetComponent<UILabel>().color, off = Game.Find("MusicOff").GetComponent<UILabel>().color;
        Assert.NotEqual(on, off);

        Game.Do("press 196 600", "release");         // music to the far left: off
        Game.Do("press 420 480", "release");         // sound near the right
        Game.Do("press 230 360", "release");         // horror to its left half: off

        // Muting must reach the AudioSource of the last "Background" object as well as the stored
        // volume.
        Assert.Equal(0f, Game.Stats.MusicVolume);
        Assert.Equal(0f, Engine.SceneObjects.Last(g => g.name == "Background").GetComponent<AudioSource>().volume);
        // A press near the right end of the sound slider gives a volume between 0.85 and 0.92, not
        // a full 1.
        Assert.InRange(Game.Stats.SoundVolume, 0.85f, 0.92f);
        Assert.False(Game.Stats.HorrorMode);
        Assert.Equal(off, Game.Find("MusicOn").GetComponent<UILabel>().color);
        Assert.Equal(on, Game.Find("MusicOff").GetComponent<UILabel>().color);
        Assert.Equal(on, Game.Find("SoundOn").GetComponent<UILabel>().color);
        Assert.Equal(off, Game.Find("HorrorOn").GetComponent<UILabel>().color);
        Assert.Equal(on, Game.Find("HorrorOff").GetComponent<UILabel>().color);

        // Dragging music back to the right gives 0.9 or more and lights MusicOn again.
        Game.Do("press 440 600", "release");
        Assert.InRange(Game.Stats.MusicVolume, 0.9f, 1f);
        Assert.Equal(on, Game.Find("MusicOn").GetComponent<UILabel>().color);

        Game.Do("tap ButtonBack", "wait 1");
        Assert.Equal("none", Game.Popup);
    }

    [Fact]
    public void Settings_MusicTurnedOffDuringTheMenusFadeIn_StaysOff()
    {
        Game.Start("MainMenu");
        // Unlike the test above, Settings is opened without first waiting out the menu's fade-in.
        // The asserts check that the fade-in finishing does not raise the muted music again.
        Game.Do("tap SettingsButton", "wait 1.5", "press 196 600", "release", "tap ButtonBack", "wait 2");
        Assert.Equal(0f, Game.Stats.MusicVolume);
        Assert.Equal(0f, Engine.SceneObjects.Last(g => g.name == "Background").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Quit_SavesThePlayersData_FacebookLoginIsRefused()
    {
        Game.Start("MainMenu");
        // The login is expected to be refused. Both the FB.Login call and the login callback,
        // reporting is_logged_in false, must appear in the log.
        Game.Do("tap FacebookLoginButton");
        Assert.Contains(Engine.Logs, l => l.StartsWith("Log: FB.Login(") && l.Contains("refused"));
        Assert.Contains(Engine.Logs, l => l.StartsWith("Log: OnFaceBookLogin") && l.Contains("\"is_logged_in\":false"));

        // The stats are changed after loading, so a saved 77 proves Quit writes the current data
        // and not what was loaded at start.
        Game.Stats.TotalHoneyDropsCount = 77;
        Game.Do("tap QuitButton");
        Assert.True(Engine.QuitRequested);
        Assert.Equal(77, Game.Saved().TotalHoneyDropsCount);
    }

    [Fact]
    public void Runner_CountsDown_SwipesChangeLaneJumpAndSlide_DistanceIsShown()
    {
        Game.Run();
        // A missing label counts as "". The countdown shows 3, 2, 1 and RUN, then clears, all
        // within 3.5 s.
        Assert.Equal(new[] { "3", "2", "1", "RUN", "" }, Game.Watch(() => Game.Label("CountDown") ?? "", 3.5f));

        Animator girl = Game.Player.GetComponent<Animator>();
        // One lane is the section width divided by the line count, and lanes sit at x = -lane, 0
        // and +lane. One swipe right from the middle gives +lane, and two swipes left from there
        // give -lane.
        float lane = RunnerConfig.SectionWidth / RunnerConfig.LineCount;
        Game.Do("swipe right", "wait 0.6");
        Assert.Equal(lane, Game.Player.position.x, 4);
        Game.Do("swipe left", "wait 0.6", "swipe left", "wait 0.6");
        Assert.Equal(-lane, Game.Player.position.x, 4);
        Game.Do("swipe left", "wait 0.6");                     // no lane further left
        Assert.Equal(-lane, Game.Player.position.x, 4);

        // Jump is set on the swipe itself and cleared within 1.2 s. A slide sets RunOrDown to 1
        // within 0.3 s and back to 0 within 1.2 s.
        Game.Do("swipe up");
        Assert.True(girl.GetBool("Jump"));
        Game.Wait(1.2f);
        Assert.False(girl.GetBool("Jump"));
        Game.Do("swipe down", "wait 0.3");
        Assert.Equal(1f, girl.GetFloat("RunOrDown"));
        Game.Wait(1.2f);
        Assert.Equal(0f, girl.GetFloat("RunOrDown"));

        // The label shows whole metres, so when it reads "100 m" the distance lies between 100 and
        // 101.
        Assert.True(Game.Until(() => Game.Label("DistanceText") == "100 m", 40f));
        Assert.InRange(RunnerConfig.CurrentDistance, 100f, 101f);
        // Distance is 1 + z / SectionLength × MetersInTile. At z = 0 it is 1 m, and each
        // SectionLength of z adds MetersInTile metres.
        Assert.Equal(1 + Game.Player.position.z / RunnerConfig.SectionLength * RunnerConfig.MetersInTile, RunnerConfig.CurrentDistance, 0.01);   // from the middle of the first section
        Assert.Equal("none", Game.Popup);
    }

    [Fact]
    public void Runner_HoneyDropsOnHerLaneRaiseTheCounter()
    {
        Game.Run(obstacles: true, randomSeed: 5);               // the drops of section 12 lie on the left lane
        Game.Do("swipe left");
        // RunTo advances until the girl reaches z = 0.26, past the drops on the left lane.
        Game.RunTo(0.26f);
        Assert.Equal("none", Game.Popup);
        Assert.Equal(5, RunnerConfig.CollectedHoneyDrops);
        Assert.Equal("5", Game.Label("HoneyDropsText"));
        // The top line's y is -400 + 250 × drops / DefaultRebornCost. With 5 drops and a cost of
        // 100 that is -400 + 1250 / 100 = -387.5.
        Assert.Equal(-400f + 250f * 5 / RunnerConfig.DefaultRebornCost, Game.Find("HoneyTopLine").transform.localPosition.y);   // the honey's top line rises with the drops
    }

    [Fact]
    public void GameOver_FailPopup_RebornAtDoubledPriceOrRefused_RestartAndMainMenu()
    {
        Game.Run(d => d.BuyableRunesCount[(int)Enumerators.BuyableRuneType.HoneyPotRune] = 5, obstacles: true);
        // Each tap on the same button name uses one of the five honey pots in stock.
        Game.Do("tap BuyableRune(Clone)", "tap BuyableRune(Clone)", "tap BuyableRune(Clone)", "tap BuyableRune(Clone)", "tap BuyableRune(Clone)");
        int drops = RunnerConfig.CollectedHoneyDrops;
        Assert.Equal(125, drops);                                // each bought honey pot gives its 25 drops once

        // With obstacles on and no input, the run ends in the fail popup. The 1 s wait lets its
        // labels fill in.
        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerFail"));
        Game.Wait(1f);
        // The popup's distance is the current distance truncated to whole metres.
        int distance = (int)RunnerConfig.CurrentDistance;
        Assert.Equal(distance + " m", Game.Label("Distance"));
        Assert.Equal(drops.ToString(), Game.Label("Drops"));
        // At 125 drops against a price of 100 the reborn button takes its "on" sprite.
        Assert.Equal("Reborn      100", Game.Label("ButtonRebornLabel"));
        Assert.Equal(new[] { "buttom_on" }, Game.Sprites("ButtonReborn"));

        // Reborn spends 100 of the 125 drops, leaving 25, and doubles the next reborn price to
        // 200.
        Game.Do("tap ButtonReborn");
        Assert.True(Game.Until(() => Game.Popup == "none"));
        Assert.Equal((drops - 100).ToString(), Game.Label("HoneyDropsText"));
        Game.Wait(1f);
        Assert.Equal(200, RunnerConfig.CurrentRebornCost);
        Assert.True(RunnerConfig.CurrentDistance > distance + 1);  // the run goes on

        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerFail"));
        Game.Wait(1f);
        Assert.Equal("Reborn      200", Game.Label("ButtonRebornLabel"));
        // The second failure shows the doubled price. With too few drops for 200, the sprite turns
        // "off" and the tap is ignored.
        Assert.Equal(new[] { "buttom_off" }, Game.Sprites("ButtonReborn"));
        Game.Do("tap ButtonReborn", "wait 1");                  // too few drops
        Assert.Equal("PopupRunnerFail", Game.Popup);

        // After a restart the player's total equals the drops held at the failure, and the
        // distance starts again below 10 m.
        int collected = RunnerConfig.CollectedHoneyDrops;
        Game.Do("tap ButtonRestart", "wait 2");
        Assert.Equal("GameRunner", Application.loadedLevelName);
        Assert.Equal("none", Game.Popup);
        Assert.Equal(collected, Game.Stats.TotalHoneyDropsCount);
        Assert.True(RunnerConfig.CurrentDistance < 10);

        // From a later failure the main menu button leaves the runner for the menu screen.
        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerFail"));
        Game.Do("wait 1", "tap ButtonMainMenu", "wait 2");
        Assert.Equal("MainMenuUI", Game.ScreenName);
    }

    [Fact]
    public void RunesPickedUp_StartTheirEffects_WhichEnd()
    {
        Game.Run();
        // The 3 s wait lets the countdown pass before runes are placed.
        Game.Wait(3f);
        foreach (string rune in new[] { "MagnetRune", "CloudRune", "WingsRune", "FireRune", "HoneyPotRune" })
            PutOnHerPath(rune);
        Game.Wait(1f);
        // Only the three timed runes show icons. Fire adds one fireball and the honey pot adds 25
        // drops, neither with an icon.
        Assert.Equal(new[] { "CloudRune", "MagnetRune", "WingsRune" }, Icons());
        Assert.True(Game.Effect(Enumerators.SpecialEffectType.Magnet));
        Assert.True(Game.Effect(Enumerators.SpecialEffectType.CloudInvul));
        Assert.Equal(1, Game.Count("WingsEffect(Clone)"));
        Assert.Equal(1, RunnerConfig.CurrentFireBallCount);
        Assert.Equal("25", Game.Label("HoneyDropsText"));

        // All three timed effects have ended by 5.5 s after pickup, and the wings object is gone
        // with them.
        Game.Wait(4.5f);
        Assert.Empty(Icons());
        Assert.False(Game.Effect(Enumerators.SpecialEffectType.Magnet));
        Assert.False(Game.Effect(Enumerators.SpecialEffectType.WingsInvul));
        Assert.Equal(0, Game.Count("WingsEffect(Clone)"));

        // The candle sets Section.CandleCondition and adds a light and an icon. All three are gone
        // 11 s after placement, and she has not failed meanwhile.
        PutOnHerPath("CandleRune");
        Game.Wait(1f);
        Assert.True(Section.CandleCondition);
        Assert.NotNull(Game.Find("Candle Light"));
        Assert.Equal(new[] { "CandleRune" }, Icons());
        Game.Wait(10f);
        Assert.False(Section.CandleCondition);
        Assert.Null(Game.Find("Candle Light"));
        Assert.Empty(Icons());
        Assert.Equal("none", Game.Popup);

        int drops = RunnerConfig.CollectedHoneyDrops;
        PutOnHerPath("HoneyPotRune");                  // two in reach in the same frame: both are taken
        PutOnHerPath("HoneyPotRune");
        // Engine.Frame advances a single frame, so both pots are picked up in one update: 2 × 25 =
        // 50.
        Engine.Frame();
        Assert.Equal(drops + 50, RunnerConfig.CollectedHoneyDrops);
    }

    /// <summary>
    /// Sprite names of every Icon object, with empty ones dropped and the rest sorted, so neither
    /// the slot order nor empty slots matter.
    /// </summary>
    static string[] Icons() { return Game.Sprites("Icon").Where(s => !string.IsNullOrEmpty(s)).OrderBy(s => s).ToArray(); }

    /// <summary>A rune of the prefab holder put just ahead of the girl's head, in the current section's bonuses.</summary>
    static void PutOnHerPath(string rune)
    {
        // The prefab is looked up in the holder's bonus list, and its copy is renamed to the plain
        // rune name.
        GameObject go = Object.Instantiate(RunnerPrefabHolder.Instance.GetObjectByType(rune, Enumerators.RunnerPrefabType.Bonus)) as GameObject;
        go.name = rune;
        // The rune is put 0.004 ahead of the head so that she reaches it within the next frames.
        go.transform.position = GameObject.Find("m_head").transform.position + Vector3.forward * 0.004f;
        // Adding it to the current section's bonuses makes the section hold it like a bonus it
        // generated.
        Game.Sections.GetCurrentSection().bonuses.Add(go);
    }

    [Fact]
    public void Fireball_BurnsTheNearestObstacleOnHerLane_AndUsesOne()
    {
        // With the tutorial done, the normal run starts. The fireball count is set before Play,
        // and one button appears per fireball.
        Game.Start("MainMenu", d => d.TutorialCompleted = true);
        RunnerConfig.CurrentFireBallCount = 2;
        Game.Do("tap PlayButton", "wait 2");
        Assert.Equal(2, Game.Count("FireBallButton"));

        ObstacleInfo target = null;
        // The lambda stores the found obstacle in target while Until polls, until an obstacle a
        // fireball can burn shows up two sections ahead on her lane.
        Assert.True(Game.Until(() => (target = Ahead(2)) != null));
        GameObject obstacle = target.Obstacle;
        float z = obstacle.transform.position.z;
        // A shot uses one fireball and removes one button. The obstacle gets FiredMaterial and a
        // MeshBurn child.
        Game.Do("tap FireBallButton", "wait 1.5");
        Assert.Equal(1, RunnerConfig.CurrentFireBallCount);
        Assert.Equal(1, Game.Count("FireBallButton"));
        Assert.Equal("FiredMaterial", obstacle.GetComponent<Renderer>().material.name);
        Assert.NotNull(obstacle.transform.Find("MeshBurn(Clone)"));
        // Running just past the obstacle's z without the fail popup shows the burnt obstacle no
        // longer stops her.
        Game.RunTo(z + 0.02f);
        Assert.Equal("none", Game.Popup);
    }

    /// <summary>The obstacle a fireball can burn on the girl's lane, <paramref name="sections"/> sections ahead.</summary>
    static ObstacleInfo Ahead(int sections)
    {
        SectionsController sc = Game.Sections;
        // The section is picked by counting forward from the current one in the controller's list.
        Section s = sc.Sections[sc.Sections.IndexOf(sc.GetCurrentSection()) + sections];
        // The private _playerMoveLine is read by reflection and offset by 1, so lanes -1, 0 and 1
        // become columns 0, 1 and 2.
        int lane = (int)Game.Get(Game.Runner.RunnerPlayerManager, "_playerMoveLine") + 1;
        // Row 0 of ObstacleInfoArr is the lower cell and row 1 the upper. FirstOrDefault yields
        // null when neither is burnable, which keeps Until polling.
        return new[] { s.ObstacleInfoArr[0, lane], s.ObstacleInfoArr[1, lane] }
            .FirstOrDefault(o => RunnerConfig.DestroyableByFireBallObstacles.Contains(o.Type));
    }

    [Fact]
    public void RunesBoughtInTheStore_ShowInTheRun_AndATapUsesOne()
    {
        // She starts with two magnet runes in stock and 100 drops to spend in the store.
        Game.Run(d => { d.BuyableRunesCount[(int)Enumerators.BuyableRuneType.MagnetRune] = 2; d.TotalHoneyDropsCount = 100; });
        GameObject magnet = Game.Find("BuyableRune(Clone)");
        // The first button is the magnet, and its first child label shows how many are left.
        Assert.Equal("MagnetRune", magnet.transform.Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("2", magnet.transform.GetChild(0).GetComponent<UILabel>().text);

        // A fire rune is bought from the pause menu's store, which adds a second button once play
        // continues.
        Game.Do("tap ButtonMenu", "wait 1", "tap ButtonStore", "wait 2", "tap BuyButtonCallback", "tap BackButton", "wait 3", "tap ButtonContinue", "wait 1");
        Assert.Equal("none", Game.Popup);
        GameObject fire = Engine.SceneObjects.Last(g => g.name == "BuyableRune(Clone)");
        Assert.Equal("FireRune", fire.transform.Find("Icon").GetComponent<UISprite>().spriteName);

        // Tapping the first button uses one magnet: the label and the data drop to 1, and the
        // effect and its icon start.
        Game.Do("tap BuyableRune(Clone)", "wait 0.5");
        Assert.Equal("1", magnet.transform.GetChild(0).GetComponent<UILabel>().text);
        Assert.Equal(1, Game.Stats.BuyableRunesCount[(int)Enumerators.BuyableRuneType.MagnetRune]);
        Assert.True(Game.Effect(Enumerators.SpecialEffectType.Magnet));
        Assert.Contains("MagnetRune", Game.Sprites("Icon"));

        // The trailing 2 selects the second button of that name, the fire rune. Using the last one
        // turns it into a fireball and removes the button.
        Game.Do("tap BuyableRune(Clone) 2", "wait 1");
        Assert.Equal(0, Game.Stats.BuyableRunesCount[(int)Enumerators.BuyableRuneType.FireRune]);
        Assert.Equal(1, RunnerConfig.CurrentFireBallCount);
        Assert.Equal(1, Game.Count("FireBallButton"));
        // Unity's equality makes a destroyed object compare equal to null, so this checks that the
        // used-up button was destroyed.
        Assert.True(fire == null);
    }

    [Fact]
    public void Enemies_LandOnTheGirl_AShakeThrowsThemOff_OtherwiseTheDogsCatchHer()
    {
        Game.Start("GameRunner");
        // Without a completed tutorial the runner starts the tutorial. Steps 1 to 5 are played
        // through before running to z = 1.0.
        Game.Tutorial(1, 5);
        Game.RunTo(1.0f);
        // The spider has landed on her head and is its first child.
        Enemy spider = Game.Find("m_head").transform.GetChild(0).GetComponent<Enemy>();
        Assert.Equal(Enumerators.SectionObstacleType.SpiderClown, spider.enemyType);
        Game.Wait(2.5f);
        // With the spider on her, the dogs close in to half of HellDogsDistance within 2.5 s.
        Assert.Equal(RunnerConfig.HellDogsDistance / 2, DogsBehind(), 3);

        // A shake throws the spider off and destroys it, and the dogs fall back to the full
        // distance.
        Game.Do("shake", "wait 2.5");
        Assert.True(spider == null);
        Assert.Equal(RunnerConfig.HellDogsDistance, DogsBehind(), 3);
        Assert.Equal("none", Game.Popup);

        // The same setup without a shake: the dogs catch up to within 0.001 and the run fails
        // within 6 s more.
        Game.Start("GameRunner");
        Game.Tutorial(1, 5);
        Game.RunTo(1.0f);
        Game.Wait(3f);
        Assert.Equal("none", Game.Popup);
        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerFail", 6f));
        Assert.True(DogsBehind() < 0.001f);
    }

    [Fact]
    public void CryingJimmyEndsTheRunOnHerLaneOnly_TheBlackCatCosts100Drops()
    {
        Game.Run();
        CryingJimmiController aside = Jimmy(1);
        Assert.True(Game.Runner.RunnerPlayerManager.CryingJimmi == aside);
        Game.Wait(1.5f);
        Assert.Equal("none", Game.Popup);
        Game.Wait(1.5f);
        Assert.True(aside == null && Game.Runner.RunnerPlayerManager.CryingJimmi == null);   // gone once far behind

        // The black cat takes 100 drops: 150 → 50.
        RunnerConfig.CollectedHoneyDrops = 150;
        Game.Runner.RunnerPlayerManager.DoObstacleAction(Enumerators.SectionObstacleType.BlackCat);
        Assert.Equal("50", Game.Label("HoneyDropsText"));

        Jimmy(0);
        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerFail", 3f));
    }

    static CryingJimmiController Jimmy(int line)
    {
        GameObject prefab = RunnerPrefabHolder.Instance.GetObjectByType("CryingJimmy", Enumerators.RunnerPrefabType.Obstacle);
        // x is LineWidth × line, so lines -1, 0 and 1 map to the three lanes. z is two section
        // lengths ahead of her.
        Vector3 ahead = new Vector3(RunnerConfig.LineWidth * line, 0.001f, Game.Player.position.z + RunnerConfig.SectionLength * 2);
        CryingJimmiController jimmy = Utilites.CreateObject(prefab, ahead).GetComponent<CryingJimmiController>();
        jimmy.Line = line;
        return jimmy;
    }

    /// <summary>
    /// The gap is positive while the dogs are behind her and falls to 0 when they catch her.
    /// </summary>
    static float DogsBehind() { return Game.Player.position.z - GameObject.Find("HellDogs").transform.position.z; }

    [Fact]
    public void PauseMenu_StopsTime_ContinueStoreSettingsAndMainMenuDoTheirPart()
    {
        Game.Run();
        // Escape opens the pause menu and sets timeScale to 0. Her z stays unchanged over a
        // further second of waiting.
        Game.Do("key Escape", "wait 1");
        Assert.Equal("PopupRunnerMenu", Game.Popup);
        Assert.Equal(0f, Time.timeScale);
        float z = Game.Player.position.z;
        Game.Wait(1f);
        Assert.Equal(z, Game.Player.position.z);

        // Continue restores timeScale 1, and she moves on from where she stopped.
        Game.Do("tap ButtonContinue", "wait 1");
        Assert.Equal("none", Game.Popup);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.Player.position.z > z);

        // The store and settings opened from the pause menu return to it when closed. Leaving for
        // the main menu restores timeScale 1, so the menu is not frozen.
        Game.Do("tap ButtonMenu", "wait 1", "tap ButtonStore", "wait 2");
        Assert.Equal("PopupStore", Game.Popup);
        Game.Do("tap BackButton", "wait 3");
        Assert.Equal("PopupRunnerMenu", Game.Popup);
        Game.Do("tap ButtonSettings", "wait 1.5");
        Assert.Equal("PopupSettings", Game.Popup);
        Game.Do("tap ButtonBack", "wait 1.5");
        Assert.Equal("PopupRunnerMenu", Game.Popup);
        Game.Do("tap ButtonMainMenu", "wait 2.5");
        Assert.Equal("MainMenuUI", Game.ScreenName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Tutorial_ScriptedStepsAndHints_FireballAfterTheFourth_ThenSavedAndTheNormalRun()
    {
        // The tutorial runner has no countdown and no fireball buttons at the start.
        Game.Start("GameRunner");
        Game.Wait(0.5f);
        Assert.Equal(string.Empty, Game.Label("CountDown") ?? string.Empty);
        Assert.Equal(0, Game.Count("FireBallButton"));

        // Game.Tutorial returns the hint names shown for the steps it plays. After step 4, running
        // to z = 0.8 grants one fireball.
        var hints = Game.Tutorial(1, 4);
        Game.RunTo(0.8f);
        Assert.Equal(1, RunnerConfig.CurrentFireBallCount);
        Assert.Equal(1, Game.Count("FireBallButton"));
        hints.AddRange(Game.Tutorial(5, 6));
        Assert.Equal(new[] { "TutorStep1", "TutorStep2", "TutorStep3", "TutorStep4", "TutorStep5", "TutorStep6" }, hints);

        // 0.2 s after step 6 the tutorial is marked done, its AnimateMe hints are gone and the
        // normal countdown starts at "3".
        Game.Wait(0.2f);
        Assert.True(Game.Stats.TutorialCompleted);
        Assert.Empty(Game.Sprites("AnimateMe"));
        Assert.Equal("3", Game.Label("CountDown"));
        // The exact type comparison rules out the tutorial randomizer: the normal one has replaced
        // it.
        Assert.Equal(typeof(RunnerRandomizer), RunnerRandomizer.Instance.GetType());
        // Host.Quit writes the player data, so the saved copy also has the tutorial marked done.
        Host.Quit();
        Assert.True(Game.Saved().TutorialCompleted);
    }

    [Fact]
    public void PlayersData_IsLoadedAtStart_AndSavedWhenAScenesLoads()
    {
        // Every value set by the delegate must come back through Game.Stats once the scene has
        // loaded.
        Game.Start("MainMenu", d => { d.TotalHoneyDropsCount = 321; d.HorrorMode = false; d.MusicVolume = 0.25f; d.BuyableRunesCount[4] = 3; });
        Assert.Equal(321, Game.Stats.TotalHoneyDropsCount);
        Assert.False(Game.Stats.HorrorMode);
        Assert.Equal(0.25f, Game.Stats.MusicVolume);
        Assert.Equal(3, Game.Stats.BuyableRunesCount[4]);

        // Loading the runner scene writes the current stats. Fields not touched since loading keep
        // their loaded values.
        Game.Stats.TotalHoneyDropsCount = 5;
        Game.Do("tap PlayButton", "wait 1.5");
        PlayerData saved = Game.Saved();
        Assert.Equal(5, saved.TotalHoneyDropsCount);
        Assert.Equal(0.25f, saved.MusicVolume);
        Assert.Equal(3, saved.BuyableRunesCount[4]);
    }

    [Fact]
    public void ConfigFile_ValuesReachTheGame_ABrokenFileIsLoggedAndTheDefaultsStay()
    {
        string original = Engine.DataPath;
        // A fresh temporary folder named with a GUID keeps each run's files apart. Delay.xml is
        // copied as it is, and RunnerConfig.xml is rewritten for each case.
        string assets = Path.Combine(Path.GetTempPath(), "mummy-tests", "assets-" + System.Guid.NewGuid().ToString("N"));
        string xml = Path.Combine(assets, "Resources", "Xml");
        Directory.CreateDirectory(xml);
        File.Copy(Path.Combine(original, "Resources", "Xml", "Delay.xml"), Path.Combine(xml, "Delay.xml"));
        string config = File.ReadAllText(Path.Combine(original, "Resources", "Xml", "RunnerConfig.xml"));
        try
        {
            Engine.DataPath = assets;
            // Only the first half of the file is written, so parsing fails. An error is logged,
            // the defaults 0.04 and 10 stay, and the menu still loads.
            File.WriteAllText(Path.Combine(xml, "RunnerConfig.xml"), config.Substring(0, config.Length / 2));
            Game.Start("MainMenu");
            Assert.Contains(Engine.Logs, l => l.StartsWith("Error: "));
            Assert.Equal(0.04f, RunnerConfig.PlayerStartSpeed);
            Assert.Equal(10, RunnerConfig.FireBallRuneCost);
            Assert.Equal("MainMenuUI", Game.ScreenName);

            // Replace leaves the text unchanged when an attribute is not written exactly this way,
            // and the asserts below would then fail.
            File.WriteAllText(Path.Combine(xml, "RunnerConfig.xml"), config
                .Replace("\"start_player_speed\" value=\"0.04\"", "\"start_player_speed\" value=\"0.05\"")
                .Replace("\"fireball_rune_cost\" value=\"10\"", "\"fireball_rune_cost\" value=\"33\""));
            Game.Start("MainMenu");
            Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error: "));
            Assert.Equal(0.05f, RunnerConfig.PlayerStartSpeed);
            Game.Do("tap StoreButton", "wait 1.5");
            // The store opens on the Fire Rune, so its buy price shows fireball_rune_cost.
            Assert.Equal("33", Game.Label("BuyPriceLabel"));

            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();   // a device whose decimal separator is a comma
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = " ";
            CultureInfo.CurrentCulture = comma;
            // Constructing a parser parses the files again under the comma culture. The asserts
            // expect the dotted numbers in the files to keep their values, such as 5.12 for the
            // first slide delay.
            new RunnerConfigParser();
            Assert.Equal(0.05f, RunnerConfig.PlayerStartSpeed);
            Assert.Equal(5.12f, ComicsConfig.SlideDelays[0]);
        }
        finally
        {
            // The culture, the data path and both changed config values are restored, so later
            // tests see the defaults.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.DataPath = original;
            RunnerConfig.PlayerStartSpeed = 0.04f;
            RunnerConfig.FireBallRuneCost = 10;
        }
    }

    [Fact]
    public void Comics_SlidesFollowTheMusicsTime_AClickEndsThem()
    {
        Game.Start("Comics");
        AudioSource music = Game.Find("Background").GetComponent<AudioSource>();
        Assert.Equal("BackgroundComicsIntro", music.clip.name);
        // Slides follow the music's playback time, not the wall clock. With the first slide delay
        // at 5.12, no slide shows at 5.0 and Slide0 shows by 5.2.
        Game.Until(() => music.time >= 5.0f);
        Assert.Null(Game.Find("SlideTexture"));
        Game.Until(() => music.time >= 5.2f);
        Assert.Equal("Slide0", Game.Find("SlideTexture").GetComponent<UITexture>().mainTexture.name);
        Game.Until(() => music.time >= 7.1f);
        Assert.Equal("Slide3", Game.Find("SlideTexture").GetComponent<UITexture>().mainTexture.name);   // slide i at delay i

        // A click ends the comics and leaves the scene without its slide texture.
        Game.Do("click", "wait 2");
        Assert.NotEqual("ComicsUI", Game.ScreenName);
        Assert.NotEqual("Comics", Application.loadedLevelName);
        Assert.Null(Game.Find("SlideTexture"));

        // the chapter-one comics: its twelve slides on the gameplay music, then the win popup, which a click leaves open
        Game.Start("MainMenu");
        // The theme is set before the state change, so the COMICS state plays the chapter-one
        // slides Slide0 to Slide11 within 15 s and then opens the win popup.
        RunnerConfig.ComicsTheme = Enumerators.ComicsType.ChapterOneComplete;
        MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.COMICS);
        Assert.True(Game.Until(() => Game.Find("SlideTexture") != null && Game.Find("SlideTexture").GetComponent<UITexture>().mainTexture.name == "Slide11", 15f));
        Assert.True(Game.Until(() => Game.Popup == "PopupRunnerWin", 10f));
        // The win popup stays open after a click, and no exception is logged along the way.
        Game.Do("click", "wait 2");
        Assert.Equal("PopupRunnerWin", Game.Popup);
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void Faller_TheGirlFalls_TheCameraFollows_SwipesMoveBetweenCellsAndStopAtTheEdges()
    {
        Game.Start("GameFaller");
        Transform girl = Game.Player, cam = GameObject.Find("CameraParent").transform;
        Game.Wait(1f);
        float z = girl.position.z;
        Game.Wait(1f);
        // Over one second she falls PlayerFallBaseSpeed along z, to 3 decimals. The camera's z
        // stays CameraDistance ahead of hers.
        Assert.Equal(FallerConfig.PlayerFallBaseSpeed, girl.position.z - z, 3);
        Assert.Equal(girl.position.z + FallerConfig.CameraDistance, cam.position.z, 4);

        // Horizontally each swipe moves her 0.005 and she stops at ±0.005. Vertically she stops at
        // 0.005 at the top, and one swipe down takes her to -0.005.
        Game.Do("swipe right", "wait 1");
        Assert.Equal(0.005f, girl.position.x, 4);
        Game.Do("swipe right", "wait 1");
        Assert.Equal(0.005f, girl.position.x, 4);
        Game.Do("swipe left", "wait 1", "swipe left", "wait 1");
        Assert.Equal(-0.005f, girl.position.x, 4);

        Game.Do("swipe up", "wait 1", "swipe up", "wait 1", "swipe up", "wait 1");
        Assert.Equal(0.005f, girl.position.y, 4);
        Game.Do("swipe down", "wait 1");
        Assert.Equal(-0.005f, girl.position.y, 4);
    }

    [Fact]
    public void DebugKeys_SwitchScreensInDevelopModeOnly()
    {
        try
        {
            Game.Start("MainMenu");
            // Without develop mode Alpha3 is ignored. Once Config.IsDevelop is set, Alpha3 goes to
            // the runner and Alpha4 back to the menu, and the finally block turns develop mode off
            // again.
            Game.Do("key Alpha3", "wait 2");
            Assert.Equal("MainMenuUI", Game.ScreenName);

            Config.IsDevelop = true;
            Game.Do("key Alpha3", "wait 2");
            Assert.Equal("RunnerGameUI", Game.ScreenName);
            Game.Do("key Alpha4", "wait 2");
            Assert.Equal("MainMenuUI", Game.ScreenName);
        }
        finally
        {
            Config.IsDevelop = false;
        }
    }
}
