/*
 * RunnerConfig holds global tuning values and run state in static fields. The first group is
 * rewritten during a run: themes, distance, jump lengths, speed multiplier, reborn cost and
 * collected honey. The rest are defaults and tables. Distances are world units in which a section
 * is 0.02 long and wide and three lanes share that width. Static fields keep their values across
 * scene loads, so the changeable group persists until it is reset.
 */
using UnityEngine;

public static class RunnerConfig
{
	//***** Changable  *****
	public static Enumerators.SectionTheme PreviousTheme;
	public static Enumerators.SectionTheme NextTheme;
	public static Enumerators.SectionTheme CurrentTheme;
	public static int ThemeChangeIndex;
	public static Enumerators.ComicsType ComicsTheme;
	public static Enumerators.ApplicationState NextScene;
	public static float CurrentDistance;
	public static float CurrentPlayerDownLength;
	public static float CurrentPlayerJumpLength;
	public static int CurrentFireBallCount = 0;
	/// <summary>
	/// ObstacleEnemyAction and SpiderClown read this to scale attack animation speed and descent
	/// speed.
	/// </summary>
	public static float TotalSpeedMultipliers = 1f;
	public static int CurrentRebornCost;
	/// <summary>
	/// HoneyDropsProgressBar.OnHigherRebornPrice reads this back into its count.
	/// </summary>
	public static int CollectedHoneyDrops = 0;
	public static float BonusActivateCurrentDistance = 0.005f;

	//**************************
	
	public static int DefaultRebornCost = 100;
	/// <summary>
	/// RebornCostMultiplier is 2 and is not used in the code shown.
	/// </summary>
	public static float RebornCostMultiplier = 2f;
	/// <summary>
	/// This is the number of seconds the dogs wait at half distance before moving in to catch.
	/// </summary>
	public static float TimeBeforeDogsCatchGirl = 3f;
	public static int HorrorSoundsInterval = 30;
	public static int BlackCatShadowCount = 9;
	public static int DistanceShowInterval = 100;
	public static int RandomRuneInterval = 50;
	public static int ThemeChangeSectionsCount = 15;
	public static int ThemeChangePossibility = 70;
	public static float BonusActivateDefaultDistance = 0.005f;
	public static float PlayerDownMultiplier = 12f;
	public static float ChangeMoveLineSpeed = 8f;

	public static float DelayBeforeMoveLine = 0.15f;
	public static float DelayBeforeMoveDown = 0.3f;

	public static int LineCount = 3;
	public static float SectionLength = 0.02f;
	public static float SectionWidth = 0.02f;
	/// <summary>
	/// The lane width is about SectionWidth / LineCount = 0.02 / 3. Enemy.JustJump shifts by three
	/// of these, about one section width.
	/// </summary>
	public static float LineWidth = 0.0066666f;
	public static int SectionsMaxCount = 12;
	public static float PlayerStartSpeed = 0.04f;
	public static float HoneyDropsY = 0.004f;
	public static float DarknessScreenTime = 1.5f;
	/// <summary>
	/// The dog gap equals one section length. It is halved to 0.01 by MoveToHalfDistance and
	/// multiplied to 0.1 by a candle bonus.
	/// </summary>
	public static float HellDogsDistance = 0.02f;

	/// <summary>
	/// Static initializers run in textual order, so SectionLength must be declared above this for
	/// it to give 0.03 rather than 0.
	/// </summary>
	public static float DefaultPlayerDownLength = SectionLength * 1.5f;
	public static float DefaultPlayerJumpLength = SectionLength * 1.5f;

	/// <summary>
	/// These are three lengths, 0.04, 0.05 and 0.06, as many as the entries in
	/// SectionsToChangeJumpLength.
	/// </summary>
	public static float[] JumpAndDownLength = 
	{
		SectionLength * 2f,
		SectionLength * 2.5f,
		SectionLength * 3f,
	};
	
	public static int[] SectionsToChangeJumpLength = 
	{
		200,
		350,
		550,
	};
	
	public static float PlayerDownSpeedMultiplier = 0.95f;
	
	/// <summary>
	/// There are five multipliers, matching the five thresholds in SectionsToChangeSpeed.
	/// </summary>
	public static float[] PlayerSpeedMultipliers = 
	{
		1.25f,
		1.5f,
		1.75f,
		2f,
		2.25f,
	};

	public static float[] SectionsToChangeSpeed = 
	{
		100f,
		200f,
		350f,
		550f,
		1100f,
	};

	public static int MileSizeInSections = 100;
	public static float MetersInTile = 2f;
	public static int MetersInMile = 1000;

	public static float RandomIdleMinDelay = 5f;
	public static float RandomIdleMaxDelay = 15f;
	public static float RandomIdleDelayAfterGameStart = 15f;

	public static float TurnBackAnimationTime = 0.87f;

	public static int CryingJimmiRunSectionsCount = 3;
	public static float CryingJimmyOpenArmsDistanceInTiles = 4f;

	public static int LongHoleSectionsCount = 5;

	public static int DefaultInterval = 4;

	/// <summary>
	/// The integer values are stored as float Vector2 components.
	/// </summary>
	public static Vector2[] ObstacleIntervalsAndDistances = 
	{
		new Vector2(5, 200),
		new Vector2(6, 350),
		new Vector2(7, 550),
	};

	public static int NoObstacleSectionsCountOnStart = 10;

	/// <summary>
	/// There are 15 entries, fixed at class initialization from DefaultInterval (4, 8, 12 or 16).
	/// Changing DefaultInterval later does not update them.
	/// </summary>
	public static int[] ObstaclesMinimumIntervals = 
	{
		DefaultInterval,
		DefaultInterval,
		DefaultInterval,
		DefaultInterval * 2,
		DefaultInterval * 4,
		DefaultInterval,
		DefaultInterval,
		DefaultInterval * 2,
		DefaultInterval * 2,
		DefaultInterval * 3,
		DefaultInterval * 3,
		DefaultInterval * 3,
		DefaultInterval * 4,
		DefaultInterval * 3,
		DefaultInterval * 2,
	};

	/// <summary>
	/// There are 15 entries, the same count as ObstaclesMinimumIntervals. DefaultInterval * 3
	/// evaluates to 12 here.
	/// </summary>
	public static int[] ObstaclesFirstAppearIntervals =
	{
		0,
		DefaultInterval * 3,
		999999,
		30,
		30,
		90,
		180,
		0,
		30,
		30,
		30,
		30,
		30,
		30,
		30,
	};

	public static float ReincarnationTime = 3f;
	public static int HoneyDropInterval = 3;
	public static int NoBonusSectionsCountOnStart = 10;
	/// <summary>
	/// There are six entries, one per bonus slot.
	/// </summary>
	public static int[] BonusesMinimumIntervals = 
	{
		20,
		20,
		50, 
		30,
		30,
		30,
	};

	/// <summary>
	/// The four probabilities rise to 1, the same count as HoneyDropValues and FireBallCount.
	/// </summary>
	public static float[] ProbabilityHoneyDrop = 
	{
		.50f,
		0.75f,
		0.9f,
		1f,
	};

	/// <summary>
	/// None is part of this list, alongside two enemy types.
	/// </summary>
	public static Enumerators.SectionObstacleType[] ObstaclesToGenerateBonuses = 
	{
		Enumerators.SectionObstacleType.Fairies,
		Enumerators.SectionObstacleType.None,
        Enumerators.SectionObstacleType.SpiderClown,
	};

	public static float ExterminatusDistance = 5f;
	public static float MagnetDistance = 0.02f;
	public static float MagnetTime = 0.7f;
	public static float WingsRuneSpeedMultiplier = 3f;
	public static int InvulDistanceOnStart = 10;

	public static float SpeedPenaltyActionTime = 5f;
	public static float SpeedPenaltyMultiplier = 0.3f;
	public static float SpeedPenaltyMaxMultiplier = 0.5f;

	public static int[] HoneyDropValues = 
	{
		1,
		3,
		5,
		7,
	};

	/// <summary>
	/// HoneyDropDecrementPerSec is 15.
	/// </summary>
	public static float HoneyDropDecrementPerSec = 15f;

	public static int[] FireBallCount = 
	{
		1, 2, 4, 6
	};

	public static float FireBallSpeed = 0.1f;
	public static float FireBallAttachTargetDistance = 0.0075f;
	public static float FireBallCastTime = 0.5f;

	/// <summary>
	/// This lists the obstacle types a fireball can destroy. Jaw and Scarecrow also stop attacking
	/// through ObstacleEnemyAction.Burn.
	/// </summary>
	public static Enumerators.SectionObstacleType[] DestroyableByFireBallObstacles =
	{
		Enumerators.SectionObstacleType.Branches,
		Enumerators.SectionObstacleType.Roots,
		Enumerators.SectionObstacleType.Scarecrow,
		Enumerators.SectionObstacleType.Stick,
		Enumerators.SectionObstacleType.Jaw,
	};

	public static int FireBallRuneCost = 10;
	public static int ReincarnationRuneCost = 10;
	public static int MagnetRuneCost = 10;
	public static int ExterminatusRuneCost = 10;
	public static int CandyPackRuneCost = 10;
	public static int CandleRuneCost = 10;
	public static int CloudRuneCost = 10;
	public static int WingsRuneCost = 10;

	public static float BrrrMaxTimer = 0.61f;
	public static float LeftLegStepPosition = 1f;
	public static float RightLegStepPosition = 1f;
	public static float FootStepSoundMultiplier = 0.5f;
	public static float MusicVolume = 1f;
	public static float SoundVolume = 1f;
	public static float BasicPlayerStartSpeed = 0.025f;
}
