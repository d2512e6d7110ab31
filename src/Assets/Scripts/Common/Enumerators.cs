/*
 * Gathers the game's enumerations for runner obstacles, bonuses, effects, sounds, popups,
 * tutorials and application states. It also adds two string extension methods that map exact text
 * names onto SectionTheme and BonusType. Most enums fix their numbers explicitly, and the two
 * Flags enums give each member its own bit so values can be combined with bitwise OR.
 */
using UnityEngine;
using System;

/// <summary>
/// Перечисления, используемые в игре
/// </summary>
public static class Enumerators
{
    /// <summary>
    /// Extension on string that matches the exact, case-sensitive member name. Any other text, and
    /// null, falls to the default branch and yields Forest, so a misspelled theme becomes Forest
    /// instead of throwing.
    /// </summary>
    public static SectionTheme ToSectionTheme(this string str)
    {
        switch (str)
        {
            case "Forest": return Enumerators.SectionTheme.Forest;
            case "Swamp": return Enumerators.SectionTheme.Swamp;
            case "Mushrooms": return Enumerators.SectionTheme.Mushrooms;
            case "ForestToSwamp": return Enumerators.SectionTheme.ForestToSwamp;
            case "ForestToMushrooms": return Enumerators.SectionTheme.ForestToMushrooms;
            case "MushroomsToForest": return Enumerators.SectionTheme.MushroomsToForest;
            case "MushroomsToSwamp": return Enumerators.SectionTheme.MushroomsToSwamp;
            case "SwampToForest": return Enumerators.SectionTheme.SwampToForest;
            case "SwampToMushrooms": return Enumerators.SectionTheme.SwampToMushrooms;
            default: return Enumerators.SectionTheme.Forest;
        }
    }

    /// <summary>
    /// Uses the same exact-name match for runes. Unknown text or null gives BonusType.None (0)
    /// instead of an exception, so callers can test the result against None.
    /// </summary>
    public static BonusType ToBonusType(this string str)
    {
        switch (str)
        {
            case "FireRune": return Enumerators.BonusType.FireRune;
            case "MagnetRune": return Enumerators.BonusType.MagnetRune;
            case "CandleRune": return Enumerators.BonusType.CandleRune;
            case "HoneyPotRune": return Enumerators.BonusType.HoneyPotRune;
            case "CloudRune": return Enumerators.BonusType.CloudRune;
            case "WingsRune": return Enumerators.BonusType.WingsRune;

            default: return Enumerators.BonusType.None;
        }

    }

    #region GAME

    /// <summary>
    /// None = 0 is also the value an unassigned field of this type holds, so an absent obstacle
    /// reads as None.
    /// </summary>
    public enum SectionObstacleType : int
    {
        None = 0,
        Roots = 1,
        Branches = 2,
        Stick = 3,
        BlackCat = 4,
        Hole = 5,
        Darkness = 6,
        Scarecrow = 7,
        CryingJimmi = 8,
        Buried = 9,
        Web = 10,
        ThousandEyes = 11,
        SpiderClown = 12,
        Fairies = 13,
        Slug = 14,
        Jaw = 15,
        FinishHole = 16,
    }

    /// <summary>
    /// Each member is a separate bit, so sets combine with OR: Down_Left | Up_Left = 1 + 8 = 9, and
    /// membership is tested with (value &amp; flag) != 0.
    /// </summary>
    [Flags]
    public enum ObstacleCompatibilityFlag : int
    {
        None = 0,
        Down_Left = 1 << 0,
        Down_Middle = 1 << 1,
        Down_Right = 1 << 2,
        Up_Left = 1 << 3,
        Up_Middle = 1 << 4,
        Up_Right = 1 << 5
    }

    /// <summary>
    /// Rune numbering here starts at 1, with None = 0. BuyableRuneType starts FireRune at 0, so the
    /// same rune name has numbers one apart in the two enums (FireRune is 1 here, 0 there), and
    /// casting between them by number does not line up.
    /// </summary>
    public enum BonusType : int
    {
        None = 0,

        FireRune = 1,
        MagnetRune = 2,
        CandleRune = 3,
        HoneyPotRune = 4,
        CloudRune = 5,
        WingsRune = 6,
    }

    /// <summary>
    /// Random = 0 is what an unassigned field of this type holds.
    /// </summary>
    public enum SectionDecorType
    {
        Random = 0,

        AngryFlower = 1,
        Flower = 2,

        Brushes = 3,
        Tree = 4
    }

    public enum PlayerAction
    {
        Run,
        MoveLeft,
        MoveRight,
        Down,
        Jump,

        ShakeScreen,
        ShootFireBall,

        JumpLeft,
        JumpRight
    }

    public enum SectionTheme : int
    {
        Forest = 0,
        Swamp = 1,
        Mushrooms = 2,

        ForestToSwamp = 3,
        ForestToMushrooms = 4,
        SwampToForest = 5,
        SwampToMushrooms = 6,
        MushroomsToForest = 7,
        MushroomsToSwamp = 8,
    }

    public enum UpdatedValue : int
    {
        Distance = 0,
        HoneyDrops = 1
    }

    public enum SpeedState : int
    {
        Standart = 0,

        Up = 1,
        Down = 2
    }

    /// <summary>
    /// Count is not a real element: it takes the next value, 2, which equals the number of members
    /// before it.
    /// </summary>
    public enum RunnerHorrorElement : int
    {
        Werewolf = 0,
        Witch = 1,
        Count
    }

    /// <summary>
    /// Flags combine for diagonal input, as FallerUserInput builds them: Left | Down = 4 + 1 = 5.
    /// None means no bit is set.
    /// </summary>
    [Flags]
    public enum MoveType : int
    {
        None = 0,
        Down = 1 << 0,
        Up = 1 << 1,
        Left = 1 << 2,
        Right = 1 << 3
    }

    public enum SectionRoadType : int
    {
        ByTheme = 0,
        HoleStart = 1,
        HoleMiddle = 2,
        HoleEnd = 3,
        FinalHoleStart = 4,
        FinalHoleEnd = 5
    }

    public enum RunnerPrefabType : int
    {
        GroundTile = 0,
        Obstacle = 1,
        Bonus = 2,
        Decor = 3,
        SideGroundTile = 4,
        Effect = 5,
        Other = 6
    }

    public enum SpecialEffectCounterType : int
    {
        RemoveOnCall = 0,
        Time = 1,
        Distance = 2
    }

    public enum SpecialEffectType : int
    {
        Magnet = 0,
        Fireball = 1,
        SpeedBoost = 2,
        SpeedPenalty = 3,
        HoneyDropDecrement = 4,
        Invulnerability = 5,
        CloudInvul = 6,
        WingsInvul = 7
    }

    public enum PopupType
    {
        RunnerMenu = 0,
        RunnerFail = 1,
        RunnerWin = 2,
        Store = 3,
        Settings = 4
    }

    public enum PopupReturnType
    {
        None = 0,
        Text = 1,
        Confirm = 2,
        LoadLevel = 3,
        LoadPopup = 4,
        Reborn = 5
    }

    public enum ButtonCallbackType
    {
        OK = 0,
        CANCEL = 1
    }

    public enum TutorialStepAnim : int
    {
        None = 0,
        SwipeDown = 1,
        SwipeLeft = 2,
        SwipeRight = 3,
        SwipeUp = 4,
        ShakeDevice = 5,
        AnimArrowToFireball = 6
    }

    public enum TutorialCondition : int
    {
        None = 0,
        ObstacleAppear = 1,
        AvoidObstacle = 2,
        EnemyOnGirl = 3,
        DeviceShake = 4,
        UseFireball = 5
    }

    /// <summary>
    /// Starts at 0 and has no None member, so an unset field of this type reads as FireRune.
    /// </summary>
    public enum BuyableRuneType : int
    {
        FireRune = 0,
        MagnetRune = 1,
        CandleRune = 2,
        HoneyPotRune = 3,
        CloudRune = 4,
        WingsRune = 5
    }

    public enum HoneyDropType : int
    {
        None = 0,
        HoneyDrop = 1,
        HoneyDropSmall = 2,
        HoneyDropMiddle = 3,
        HoneyDropBig = 4
    }

    public enum ComicsType : int
    {
        Intro = 0,
        ChapterOneComplete = 1
    }
    #endregion
    #region APPLICATION_STATES

    /// <summary>
    /// Типы состояний приложения в игре
    /// </summary>
    public enum ApplicationState
    {
        /// <summary>
        /// Explicit hex values 0 to 7. AppUIManager builds screens for LOADER, MAIN_MENU,
        /// RUNNERGAME, COMICS and FALLERGAME only.
        /// </summary>
        LOADER = 0x00,
        MAIN_MENU = 0x01,
        OPTIONS = 0x02,
        RUNNERGAME = 0x03,
        FALLERGAME = 0x04,
        HIGH_SCORE = 0x5,
        CREDITS = 0x06,
        COMICS = 0x07 
    }
    #endregion

    #region SOUND

    /// <summary>
    /// Numbers are assigned by hand and are neither all in order nor all distinct; CloudUp (65) and
    /// WingsOff (67) sit among lower values.
    /// </summary>
    public enum SoundCode : int
    {
        //Music
        BackgroundMain  = 0,

       BackgroundGameplay = 1,

       Failed = 2,
       Win = 3,
       ObstacleCollision = 4,

       BackgroundLoader = 5,

       BackgroundComicsIntro =6,

        WereWolfHowl1 = 7,
        WereWolfHowl2 =8,

        GroundFootStep1 =9,
        GroundFootStep2 =10,
        GroundFootStep3 =11,
        GroundFootStep4 =12,
        GroundFootStep5 =13,

        Countdown =14,
        ChangeLine1 =15,
        ChangeLine2 =16,
        HoneyUp1 = 17,
        HoneyUp2 = 18,
        HoneyUp3 = 19,
        HoneyUp4 = 20,
        HoneyUp5 = 21,
        HoneyUp6 = 22,
        HoneyUp7 = 23,
        HoneyUp8 = 24,
        HoneyUp9 = 25,
        HoneyUp10 = 26,
        HoneyUp11 = 27,
        HoneyUp12 = 28,
        HoneyUp13 = 29,
        HoneyComb3 =30,
        HoneyComb5 =31,
        HoneyComb9 =32,

        CandleUp = 33,
        MagnetUp =34,
        MagnetDown =35,

        /// <summary>
        /// CloudOff and CandleOff both equal MagnetDown (35). Members with the same number are one
        /// value and compare equal, and ToString returns just one of their names. A switch
        /// therefore cannot list two of them as separate cases.
        /// </summary>
        CloudOff = 35,
        WingsOff = 67,
        CandleOff =35,


        CandyPackUp =36,
        WingsUp =37,
        CloudUp = 65,
        FireballUp =38,

        BranchCollision =39,

        StoneFootStep1 =40,
        StoneFootStep2 =41,
        StoneFootStep3 =42,
        StoneFootStep4 =43,
        StoneFootStep5 =44,
        StoneFootStep6 =45,
        WaterStep =46,
        Jumping =47,
        Landing1 =48,
        Landing2 =49,

        BridgePass =50,

        DownStep = 51,

        Girl_Ouch = 52,

        SpiderClownIn = 53,
        SpiderClownOut = 54,

        BackgroundChildCry1 = 55,
        BackgroundChildCry2 =56,

        WolfRun =57,

        RuneChimes1 =58,
        RuneChimes2 =59,
        RuneChimes3 =60,
        RuneChimes4 =61,

        GirlScream =62,

        BackgroundLaugh1 =63,
        BackgroundLaugh2 =64,
        /// <summary>
        /// BackgroundLaugh3 is the same value as BackgroundLaugh2 (64), and WolfGrawl1 to
        /// WolfGrawl4 below are all 66.
        /// </summary>
        BackgroundLaugh3 =64,

        WolfGrawl1 = 66,
        WolfGrawl2 = 66,
        WolfGrawl3 = 66,
        WolfGrawl4 = 66,

        WitchAttack1 = 68,
        WitchAttack2 = 69,
        WitchAttack3 = 70,

        AttackHeart1 = 71,
        AttackHeart2 = 72
    }

    public enum SoundState
    {
        None = 0x00,
        Loop = 0x01,
        FadeIn = 0x02,
        FadeOut = 0x03
    }
    #endregion

    #region SOUND_MANAGER
    public enum MusicChangeAction
    {
        FadeAndDestroy = 0x00,
        StopAndDestroy = 0x01
    }

    #endregion
}
