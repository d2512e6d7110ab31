// The five scenes as Unity would load them: blank placeholders for what the code looks up by name or reads
// through a serialized field (see shared/SCENES.md), plus the Resources assets.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The same five strings RegisterAll uses as scene keys, in the same order.
    /// </summary>
    public static readonly string[] Names = { "Loader", "MainMenu", "GameRunner", "Comics", "GameFaller" };

    /// <summary>Registers the five scene builders (call after Engine.Reset).</summary>
    public static void RegisterAll()
    {
        // Each builder takes no arguments and creates its objects directly; every builder starts
        // by calling Common.
        Engine.RegisterScene("Loader", Loader);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("GameRunner", GameRunner);
        Engine.RegisterScene("Comics", Comics);
        Engine.RegisterScene("GameFaller", GameFaller);
    }

    // ---------------------------------------------------------------- scenes

    static void Loader()
    {
        Common();
        // A LoadingText root holding a LoadingLabel child, made a prefab and listed in the scene's
        // SceneResourcesHolder.
        GameObject text = Make.Obj("LoadingText");
        Make.Label("LoadingLabel", text.transform);
        Holder(Make.Prefab(text));
    }

    static void MainMenu()
    {
        Common();
        var holder = Make.Obj("MainMenuPrefabHolder").AddComponent<MainMenuPrefabHolder>();
        // Make.Prefabs returns a List<GameObject> in argument order. Set throws
        // MissingFieldException if _prefabs is not declared on the holder type or a base type.
        Make.Set(holder, "_prefabs", Make.Prefabs(MainMenuGUI(), StorePopup(), SettingsPopup()));
    }

    static void GameRunner()
    {
        Common();
        var holder = Make.Obj("RunnerPrefabHolder").AddComponent<RunnerPrefabHolder>();
        // StorePopup and SettingsPopup build new objects on each call, so this scene gets its own
        // copies, separate from MainMenu's.
        Make.Set(holder, "_popups", Make.Prefabs(RunnerMenuPopup(), RunnerFailPopup(), StorePopup(), SettingsPopup()));

        var ground = new List<GameObject>();
        // Each ground tile gets a Renderer with its own Material. The side tiles, bonuses and
        // decorations below come from Make.Plain and carry no components.
        foreach (string n in new[] { "tile_road_01", "tile_road_02", "tile_road_03", "HoleStart", "HoleMiddle", "HoleEnd", "FinalHoleStart", "FinalHoleEnd" })
        {
            GameObject tile = Make.Obj(n);
            Make.WithRenderer(tile);
            ground.Add(Make.Prefab(tile));
        }
        Make.Set(holder, "_groundTiles", ground);
        Make.Set(holder, "_sideGroundTiles", Make.Plain("tile_ground_L_0", "tile_ground_L_1", "tile_ground_R_0", "tile_ground_R_1", "back_plane_L", "back_plane_R"));
        Make.Set(holder, "_obstacles", Obstacles());
        Make.Set(holder, "_bonuses", Make.Plain("FireRune", "MagnetRune", "CandleRune", "HoneyPotRune", "CloudRune", "WingsRune",
                                                "HoneyDrop", "HoneyDropSmall", "HoneyDropMiddle", "HoneyDropBig"));
        Make.Set(holder, "_decorations", Make.Plain("AngryFlower", "Flower", "Tree_01", "Tree_02", "Brushes_01", "Brushes_02"));

        // MeshBurn gets a MeshFilter with no mesh set. The effects list order is MeshBurn,
        // BonusCatch, MagnetCatch, WingsEffect, FireBall.
        GameObject meshBurn = Make.Obj("MeshBurn");
        meshBurn.AddComponent<MeshFilter>();
        var effects = Make.Prefabs(meshBurn);
        effects.AddRange(Make.Plain("BonusCatch", "MagnetCatch", "WingsEffect", "FireBall"));
        Make.Set(holder, "_effects", effects);

        GameObject bear = Make.Obj("Bear");
        // Bear holds a BearModel child whose Animation has the clip BearJump at speed 1.
        Make.Anim(Make.Obj("BearModel", bear.transform), "BearJump");
        var other = Make.Prefabs(RunnerGUI(), bear);
        other.AddRange(Make.Plain("BlueFireFly"));
        Make.Set(holder, "_other", other);

        Make.Set(holder, "_materials", new List<Material>());
        // _materials and _tutorialSteps start empty; the only texture is a 64x64 one named
        // BranchShadow.
        Make.Set(holder, "_textures", new List<Texture> { new Texture2D(64, 64) { name = "BranchShadow" } });
        Make.Set(holder, "_tutorialSteps", new List<GameObject>());

        // scene objects the code reaches through SceneResourcesHolder
        GameObject player = Make.Obj("RunnerPlayer");
        player.AddComponent<Animator>();
        // m_head sits 0.003 above the player root.
        GameObject head = Make.Obj("m_head", player.transform, new Vector3(0, 0.003f, 0));
        // HellDogs is placed RunnerConfig.HellDogsDistance behind the origin on z, with three
        // children HellDog1 to HellDog3, each with a Run clip.
        GameObject dogs = Make.Obj("HellDogs", null, new Vector3(0, 0, -RunnerConfig.HellDogsDistance));
        dogs.AddComponent<HellDogs>();
        for (int i = 1; i <= 3; i++)
            Make.Anim(Make.Obj("HellDog" + i, dogs.transform), "Run");
        GameObject darkness = Make.Obj("Darkness");
        GameObject gradient = Make.Obj("Gradient");
        GameObject candle = Make.Obj("Candle Light");
        // Darkness, Gradient and Candle Light start inactive.
        darkness.SetActive(false);
        gradient.SetActive(false);
        candle.SetActive(false);
        // These six objects are listed in the scene's SceneResourcesHolder.
        Holder(player, head, dogs, darkness, gradient, candle);

        GameObject cameraParent = Make.Obj("CameraParent", null, new Vector3(0, 0.03f, -0.05f));
        // Main Camera is a perspective camera tagged MainCamera under CameraParent, with the clip
        // CameraWin on its Animation.
        Camera cam = Make.Add<Camera>("Main Camera", cameraParent.transform);
        cam.tag = "MainCamera";
        cam.orthographic = false;
        Make.Anim(cam.gameObject, "CameraWin");
    }

    static void Comics()
    {
        Common();
        var holder = Make.Obj("ComicsResourceHolder").AddComponent<ComicsResourceHolder>();
        // 57 intro textures named Slide0 to Slide56, and 12 chapter-one textures named Slide0 to
        // Slide11. These are separate objects that share names.
        Make.Set(holder, "comicsIntroList", Slides(57));
        Make.Set(holder, "comicsChapterOneCompleteList", Slides(12));

        GameObject slide = Make.Obj("Slide");
        Make.Add<UITexture>("SlideTexture", slide.transform);
        Make.Set(holder, "_sprite", Make.Prefab(slide));

        Make.Set(holder, "_noiseGrainTexture", new Texture2D(16, 16) { name = "NoiseGrain" });
        Make.Set(holder, "_noiseScratchTexture", new Texture2D(16, 16) { name = "NoiseScratch" });
        Make.Set(holder, "_noiseShaderRGB", new Shader());
        Make.Set(holder, "_noiseShaderYUV", new Shader());

        GameObject skip = Make.Obj("SkipText");
        SkipText skipText = skip.AddComponent<SkipText>();
        skip.AddComponent<UILabel>();
        // _fadeTween is set by reflection, while _skipTextPrefab is a public field assigned
        // directly.
        Make.Set(skipText, "_fadeTween", skip.AddComponent<TweenAlpha>());
        holder._skipTextPrefab = Make.Prefab(skip);
    }

    static void GameFaller()
    {
        Common();
        // GameFaller lists only three bare objects and has no prefab holder.
        Holder(Make.Obj("CameraParent"), Make.Obj("RunnerPlayer"), Make.Obj("Sections"));
    }

    // ---------------------------------------------------------------- shared parts

    /// <summary>What every scene holds: the Resources assets and the MainApp object with its GUI.</summary>
    static void Common()
    {
        // FiredMaterial is registered last and serves as the marker, so calls from later builders
        // skip assets that are already registered.
        RegisterResources();

        GameObject root = Make.Obj("MainApp");
        MainApp app = root.AddComponent<MainApp>();
        GlobalGUIManager gui = root.AddComponent<GlobalGUIManager>();
        // The public GlobalGUIManager member is assigned directly; the manager's serialized fields
        // below are set by reflection.
        app.GlobalGUIManager = gui;

        UIRoot ui = Make.Add<UIRoot>("UI", root.transform);
        ui.manualHeight = 960;
        // GUICamera is an orthographic camera of size 1 under UI. CenterAnchor and Popups are its
        // children, and Popups' transform becomes _popupParent.
        Camera cam = Make.Add<Camera>("GUICamera", ui.transform);
        cam.orthographic = true;
        cam.orthographicSize = 1;
        Make.Set(gui, "_guiCamera", cam);
        Make.Obj("CenterAnchor", cam.transform);
        Make.Set(gui, "_popupParent", Make.Obj("Popups", cam.transform).transform);

        // Field names the child after the field, so _textBetweenScenes becomes TextBetweenScenes,
        // here under the GUI camera rather than the manager's object. Each of the three fade
        // objects gets its own TweenAlpha, assigned to the matching tween field.
        UILabel text = Make.Field<UILabel>(gui, "_textBetweenScenes", cam.transform);
        Make.Set(gui, "_fadeTextTween", text.gameObject.AddComponent<TweenAlpha>());
        UISprite fade = Make.Field<UISprite>(gui, "_fadeTexture", cam.transform);
        Make.Set(gui, "_fadeTextureTween", fade.gameObject.AddComponent<TweenAlpha>());
        UISprite fadeAll = Make.Field<UISprite>(gui, "_fadeTextureForEverything", cam.transform);
        Make.Set(gui, "_fadeTextureTweenForEverything", fadeAll.gameObject.AddComponent<TweenAlpha>());
        // The full-screen fade object starts inactive.
        fadeAll.gameObject.SetActive(false);
    }

    /// <summary>A SceneResourcesHolder listing the given objects.</summary>
    static void Holder(params GameObject[] objects)
    {
        var holder = Make.Obj("SceneResourcesHolder").AddComponent<SceneResourcesHolder>();
        // Copies the array into a new list for _objects.
        Make.Set(holder, "_objects", new List<GameObject>(objects));
    }

    /// <summary>Resources assets: tutorial steps, the burn material, the win popup, one silent clip per sound.</summary>
    static void RegisterResources()
    {
        if (Resources.Load("FiredMaterial") != null)
            return;

        // Tutorials/TutorStep1 to TutorStep6, each holding an AnimateMe sprite child whose
        // spriteName matches its step.
        for (int i = 1; i <= 6; i++)
        {
            GameObject step = Make.Obj("TutorStep" + i);
            Make.Add<UISprite>("AnimateMe", step.transform).spriteName = "TutorStep" + i;
            Engine.RegisterAsset("Tutorials/TutorStep" + i, Make.Prefab(step));
        }

        // The win popup is only registered as a Resources asset and is not put in any holder list.
        Engine.RegisterAsset("Popups/RunnerWin", Make.Prefab(RunnerWinPopup()));

        foreach (string name in Enum.GetNames(typeof(Enumerators.SoundCode)))
        {
            float seconds = name == "BackgroundComicsIntro" || name == "BackgroundGameplay" ? 60f : 1f;   // the two comics musics outlast their slides
            // One clip per SoundCode name under Sounds/. For example, BackgroundGameplay becomes
            // Sounds/BackgroundGameplay at 60 s, and any other name gets 1 s.
            Engine.RegisterAsset("Sounds/" + name, new AudioClip(name, seconds));
        }

        Engine.RegisterAsset("FiredMaterial", new Material() { name = "FiredMaterial" });
    }

    static List<Texture2D> Slides(int count)
    {
        var list = new List<Texture2D>();
        // Textures are 64x96, named Slide0 up to Slide(count-1).
        for (int i = 0; i < count; i++)
            list.Add(new Texture2D(64, 96) { name = "Slide" + i });
        return list;
    }

    // ---------------------------------------------------------------- prefabs

    static GameObject MainMenuGUI()
    {
        GameObject root = Make.Obj("MainMenuGUI");
        GameObject menu = Make.Obj("Menu", root.transform);
        // Plain named buttons with no field assignment, stacked 1.5 apart at y 2, 0.5, -1 and
        // -2.5.
        Make.Button("PlayButton", menu.transform, new Vector3(0, 2, 0));
        Make.Button("StoreButton", menu.transform, new Vector3(0, 0.5f, 0));
        Make.Button("SettingsButton", menu.transform, new Vector3(0, -1, 0));
        Make.Button("QuitButton", menu.transform, new Vector3(0, -2.5f, 0));
        // The Facebook button sits under BottomAnchor at y -5.
        Make.Button("FacebookLoginButton", Make.Obj("BottomAnchor", root.transform, new Vector3(0, -5, 0)).transform);
        Make.Add<UITexture>("Texture", root.transform);
        return root;
    }

    static GameObject StorePopup()
    {
        GameObject root = Make.Obj("Store");
        PopupStore store = root.AddComponent<PopupStore>();
        Transform items = Make.Obj("Items", root.transform).transform;

        // FirstButton is an item under Items at y 2. Its own fields are filled on the item, and
        // Field with no parent places each child under the item's transform.
        var item = Make.Field<StorePopupItemBehaviour>(store, "_firstButton", items, new Vector3(0, 2, 0));
        Make.FieldLabels(item, "_itemNameLabel", "_explanationLabel", "_buyPriceLabel", "_upgradePriceLabel", "_runeCount");
        Make.Field<UISprite>(item, "_icon");
        Make.Set(item, "_upgradeIndicator", Make.Obj("UpgradeIndicator", item.transform).transform);
        // FieldButton with label: true adds a label child named BuyButtonCallbackLabel (NameOf
        // gives BuyButtonCallback, then "Label" is appended).
        Make.FieldButton(item, "_buyButtonCallback", new Vector3(1, 0, 0), label: true);
        Make.FieldButton(item, "_upgradeButtonCallback", new Vector3(2, 0, 0), label: true);
        // PopupStore is set directly as a public member, linking the item back to its popup.
        item.PopupStore = store;

        Make.Field<UILabel>(store, "_totalHoneyDrops");
        Make.FieldButton(store, "_backButton", new Vector3(0, -5, 0));
        Make.Field<UISprite>(store, "_backSprite");
        Make.Field<UISprite>(store, "_up");
        Make.Field<UISprite>(store, "_down");
        return root;
    }

    static GameObject SettingsPopup()
    {
        GameObject root = Make.Obj("Settings");
        PopupSettings settings = root.AddComponent<PopupSettings>();
        // Sliders at y 1.65, 0 and -1.65; the constraint requires HorrorSlider to derive from
        // MySlider.
        Slider<MySlider>(settings, "_music", 1.65f);
        Slider<MySlider>(settings, "_sound", 0);
        Slider<HorrorSlider>(settings, "_horror", -1.65f);
        Make.FieldButton(settings, "_buttonBack", new Vector3(0, -4, 0));
        foreach (string s in new[] { "_music", "_sound", "_horror" })
        {
            // For example, "_music" fills _musicOn with a white MusicOn label and _musicOff with a
            // black MusicOff label.
            Make.Field<UILabel>(settings, s + "On").color = Color.white;
            Make.Field<UILabel>(settings, s + "Off").color = Color.black;
        }
        return root;
    }

    /// <summary>A slider: thumb transform and a back collider spanning world x -1.7373..1.7373 at the given y.</summary>
    static void Slider<T>(PopupSettings owner, string field, float y) where T : MySlider
    {
        // A null parent makes Field fall back to the owner's transform.
        T slider = Make.Field<T>(owner, field, null, new Vector3(0, y, 0));
        Make.Set(slider, "_sliderTransform", Make.Obj("SliderTransform", slider.transform).transform);
        BoxCollider back = Make.Add<BoxCollider>("BackCollider", slider.transform);
        // The width of 2 * 1.7373 = 3.4746 is centred on the slider at local x 0, with depth 100.
        back.size = new Vector3(2 * 1.7373f, 0.5f, 100f);
        Make.Set(slider, "_backCollider", back);
    }

    static GameObject RunnerMenuPopup()
    {
        GameObject root = Make.Obj("RunnerMenu");
        PopupRunnerMenu menu = root.AddComponent<PopupRunnerMenu>();
        // The same vertical layout as the main menu buttons: y 2, 0.5, -1 and -2.5.
        Make.FieldButton(menu, "_buttonContinue", new Vector3(0, 2, 0));
        Make.FieldButton(menu, "_buttonStore", new Vector3(0, 0.5f, 0));
        Make.FieldButton(menu, "_buttonSettings", new Vector3(0, -1, 0));
        Make.FieldButton(menu, "_buttonMainMenu", new Vector3(0, -2.5f, 0));
        return root;
    }

    static GameObject RunnerFailPopup()
    {
        GameObject root = Make.Obj("RunnerFail");
        PopupRunnerFail fail = root.AddComponent<PopupRunnerFail>();
        Make.FieldLabels(fail, "_distance", "_drops", "_score", "_yourBestScore");
        // Only Reborn gets both a label (ButtonRebornLabel) and a sprite, plus UIButtonScale.
        ButtonCallback reborn = Make.FieldButton(fail, "_buttonReborn", new Vector3(0, 1, 0), label: true, sprite: true);
        reborn.gameObject.AddComponent<UIButtonScale>();
        Make.FieldButton(fail, "_buttonRestart", new Vector3(0, -0.5f, 0));
        Make.FieldButton(fail, "_buttonMainMenu", new Vector3(0, -2, 0));
        Make.FieldButton(fail, "_buttonFacebook", new Vector3(0, -3.5f, 0));
        return root;
    }

    static GameObject RunnerWinPopup()
    {
        GameObject root = Make.Obj("RunnerWin");
        PopupRunnerWin win = root.AddComponent<PopupRunnerWin>();
        // The same four label fields as the fail popup, but only two buttons.
        Make.FieldLabels(win, "_distance", "_drops", "_score", "_yourBestScore");
        Make.FieldButton(win, "_buttonRestart", new Vector3(0, -0.5f, 0));
        Make.FieldButton(win, "_buttonMainMenu", new Vector3(0, -2, 0));
        return root;
    }

    static GameObject RunnerGUI()
    {
        GameObject root = Make.Obj("RunnerGUI");

        // Six buttons all named FireBallButton, 0.6 apart on x (0 to 3.0). sprite: true guarantees
        // .sprite is non-null before spriteName is set to "fireball".
        Transform fireBalls = Make.Obj("FireBallsPanel", root.transform, new Vector3(0, 450, 0)).transform;
        for (int i = 0; i < 6; i++)
            Make.Button("FireBallButton", fireBalls, new Vector3(i * 0.6f, 0, 0), sprite: true).sprite.spriteName = "fireball";

        Transform runes = Make.Obj("RunesPanel", root.transform, new Vector3(0, 2, 0)).transform;
        // BuyableRune is built by hand instead of with Make.Button, so its ButtonCallback has no
        // label or sprite set. It shares x 150 with PickableRune.
        GameObject buyable = Make.Obj("BuyableRune", runes, new Vector3(150, 0, 0));
        buyable.AddComponent<ButtonCallback>();
        buyable.AddComponent<BoxCollider>();
        Make.Label("Count", buyable.transform);
        Make.Add<UISprite>("Icon", buyable.transform);
        // PickableRune has a UISprite on itself and another on its Icon child.
        GameObject pickable = Make.Obj("PickableRune", runes, new Vector3(150, 0, 0));
        pickable.AddComponent<UISprite>();
        Make.Add<UISprite>("Icon", pickable.transform);

        Make.Label("DistanceText", Make.Obj("DistancePanel", root.transform, new Vector3(0, 420, 0)).transform);
        Make.Label("HoneyDropsText", root.transform);
        Make.Label("CountDown", root.transform);
        Make.Add<UISprite>("HoneyLiquid", root.transform);
        Make.Obj("HoneyTopLine", root.transform);
        // Five children, all named CircleItem.
        Transform circles = Make.Obj("CircleItems", root.transform).transform;
        for (int i = 0; i < 5; i++)
            Make.Obj("CircleItem", circles);
        Make.Button("ButtonMenu", root.transform, new Vector3(-3.5f, 5.5f, 0));
        return root;
    }

    static List<GameObject> Obstacles()
    {
        var list = new List<GameObject>();
        // Seven burnable obstacles, each with a three-vertex mesh and a Renderer holding its own
        // material.
        foreach (string n in new[] { "Root_x2_0", "Root_x2_1", "Root_x3", "Branch_x1", "Branch_x2_L", "Branch_x2_R", "Stick" })
            list.Add(Make.Burnable(Make.Obj(n)));
        // Seven bare placeholders. The hole objects here are separate from the ground tiles of the
        // same names.
        list.AddRange(new[] { Make.Obj("ByTheme"), Make.Obj("HoleStart"), Make.Obj("HoleMiddle"), Make.Obj("HoleEnd"),
                              Make.Obj("Darkness_x1"), Make.Obj("Darkness_x2"), Make.Obj("Buried") });

        list.Add(Make.Add<BlackCat>("BlackCat").gameObject);

        // Named by the enum value's ToString(), burnable, with ObstacleEnemyAction._enemyType set
        // and an Attack clip.
        foreach (var type in new[] { Enumerators.SectionObstacleType.Scarecrow, Enumerators.SectionObstacleType.Jaw })
        {
            GameObject go = Make.Burnable(Make.Obj(type.ToString()));
            Make.Set(go.AddComponent<ObstacleEnemyAction>(), "_enemyType", type);
            Make.Anim(go, "Attack");
            list.Add(go);
        }

        GameObject spider = Make.Obj("SpiderClown");
        spider.AddComponent<SpiderClown>();
        spider.AddComponent<Enemy>();
        Make.Anim(spider, "OnPlayer");
        list.Add(spider);

        list.Add(Make.Add<LineRenderer>("WebLine").gameObject);

        // Fairies, Slug and Web only get an Enemy component with its public enemyType set, and no
        // renderer.
        foreach (var type in new[] { Enumerators.SectionObstacleType.Fairies, Enumerators.SectionObstacleType.Slug, Enumerators.SectionObstacleType.Web })
        {
            GameObject go = Make.Obj(type.ToString());
            go.AddComponent<Enemy>().enemyType = type;
            list.Add(go);
        }

        GameObject jimmy = Make.Obj("CryingJimmy");
        jimmy.AddComponent<CryingJimmiController>();
        Make.Anim(jimmy, "OpenArms");
        list.Add(jimmy);

        list.Add(Make.Add<ThousandEyes>("ThousandEyes").gameObject);

        // All 24 objects become prefabs, returned in list order.
        return Make.Prefabs(list.ToArray());
    }
}
