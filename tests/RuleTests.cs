// The rules the game rests on: the randomizer, section generation, special effects, the store,
// the prefab holder's theme names and the popup manager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Obstacle = Enumerators.SectionObstacleType;
using Flag = Enumerators.ObstacleCompatibilityFlag;

/// <summary>
/// Checks the runner's rules directly instead of through input. The Randomizer subclass exposes
/// RunnerRandomizer's protected checks and interval. Generate drives any randomizer section by
/// section: obstacles, bonus, road type, then IncrementParams. The Scripted randomizer installs
/// itself as the current instance, so each new Section is built from obstacles the test sets. Other
/// tests cover theme prefab lookup, special-effect lifetimes, store prices and upgrades, and the
/// popup manager's one-popup rule. Each test loads a scene through Game.Start first, and several
/// set RunnerConfig statics or Random.seed, which persist after the test.
/// </summary>
public class RuleTests
{
    /// <summary>The game's randomizer with its protected members in reach.</summary>
    class Randomizer : RunnerRandomizer
    {
        /// <summary>
        /// This is the current minimum gap between new obstacles, which Generate records for each
        /// section.
        /// </summary>
        public int MinInterval { get { return _minInterval; } }
        public bool Compatible(Obstacle a, int sizeA, Obstacle b, int sizeB)
        {
            // Both infos carry only a type and a size, with line and flags left at their defaults.
            return isCompatableByType(new ObstacleInfo { Type = a, Size = sizeA }, new ObstacleInfo { Type = b, Size = sizeB });
        }
        public bool Passable(Flag current, Flag adding) { return isCompatableByPassability(current, adding); }
        /// <summary>
        /// Per the asserts below, five blocked cells still count as enough passability with 6 as
        /// the argument, and all six blocked cells do not.
        /// </summary>
        public bool Enough(Flag flag) { return enoughPassability(flag, 6); }
        /// <summary>
        /// initObstacleInfo fills in line, size and flags for the type, choosing at random where a
        /// type allows more than one.
        /// </summary>
        public ObstacleInfo Init(Obstacle type) { var o = new ObstacleInfo { Type = type }; initObstacleInfo(o); return o; }
        /// <summary>
        /// Setting _instance makes new Section objects draw from this randomizer.
        /// </summary>
        public void MakeCurrent() { _instance = this; }
    }

    /// <summary>A section as the randomizer makes it, as Section.Generate asks for it.</summary>
    class Made
    {
        public int Index, MinInterval;
        public List<ObstacleInfo> Obstacles;
        public Enumerators.BonusType Bonus;
        public Enumerators.SectionRoadType Road;
    }

    /// <summary>
    /// Each section asks for obstacles, bonus and road in that order, and MinInterval is read
    /// before IncrementParams moves on. None placeholders are removed, so Obstacles.Count is the
    /// number of real obstacles. Index counts sections from 0.
    /// </summary>
    static List<Made> Generate(RunnerRandomizer r, int count)
    {
        var made = new List<Made>();
        for (int n = 0; n < count; n++)
        {
            var m = new Made { Index = n, Obstacles = r.GetNextObstaclesInfoList(), Bonus = r.GetBonusType() };
            m.Obstacles.RemoveAll(o => o.Type == Obstacle.None);
            m.Road = r.GetRoadType();
            // Only the Randomizer subclass exposes the interval, so any other randomizer records
            // 0.
            m.MinInterval = r is Randomizer ? ((Randomizer)r).MinInterval : 0;
            made.Add(m);
            r.IncrementParams();
        }
        return made;
    }

    [Fact]
    public void Randomizer_KeepsItsStartIntervalsAndEachTypesMinimumInterval()
    {
        Game.Start("MainMenu");
        Obstacle[] notInChapterOne = { Obstacle.ThousandEyes, Obstacle.Buried, Obstacle.Web, Obstacle.Jaw, Obstacle.Stick };
        // Four seeds with 700 sections each make the checks hold over several random sequences,
        // not one.
        for (int seed = 1; seed <= 4; seed++)
        {
            Random.seed = seed;
            List<Made> made = Generate(new Randomizer(), 700);

            // The start stretch has no obstacles for the first NoObstacleSectionsCountOnStart
            // sections and no bonuses for the first NoBonusSectionsCountOnStart.
            Assert.All(made.Take(RunnerConfig.NoObstacleSectionsCountOnStart), m => Assert.Empty(m.Obstacles));
            Assert.All(made.Take(RunnerConfig.NoBonusSectionsCountOnStart), m => Assert.Equal(Enumerators.BonusType.None, m.Bonus));
            // The default data has chapter one unfinished, so these five types must never appear.
            Assert.DoesNotContain(made, m => m.Obstacles.Any(o => notInChapterOne.Contains(o.Type)));

            var bonuses = made.Where(m => m.Bonus != Enumerators.BonusType.None).ToList();
            // Consecutive bonuses of any type are at least the smallest interval apart. The same
            // type is at least its own interval + 1 apart, with the arrays indexed by enum value
            // minus one.
            Assert.Equal(Enumerators.BonusType.FireRune, bonuses[0].Bonus);
            for (int i = 1; i < bonuses.Count; i++)
                Assert.True(bonuses[i].Index - bonuses[i - 1].Index >= RunnerConfig.BonusesMinimumIntervals.Min(), "bonuses at " + bonuses[i - 1].Index + " and " + bonuses[i].Index);
            foreach (var type in bonuses.GroupBy(m => m.Bonus))
                AssertApart(type.Select(m => m.Index).ToList(), RunnerConfig.BonusesMinimumIntervals[(int)type.Key - 1] + 1, type.Key.ToString());

            foreach (Obstacle type in System.Enum.GetValues(typeof(Obstacle)))
            {
                // Hole and FinishHole are left out of the first-appearance and spacing checks.
                if (type == Obstacle.None || type == Obstacle.Hole || type == Obstacle.FinishHole)
                    continue;
                var at = made.Where(m => m.Obstacles.Any(o => o.Type == type)).Select(m => m.Index).ToList();
                // A type's first appearance comes after the start stretch plus its own
                // first-appear interval. With 10 start sections and an interval of 5, section 16
                // is the earliest allowed.
                if (at.Count > 0)
                    Assert.True(at[0] > RunnerConfig.NoObstacleSectionsCountOnStart + RunnerConfig.ObstaclesFirstAppearIntervals[(int)type - 1], type + " first at " + at[0]);
                AssertApart(at, RunnerConfig.ObstaclesMinimumIntervals[(int)type - 1] + 1, type.ToString());
            }

            // a new obstacle (not a long hole's next section, not after Crying Jimmy) keeps the interval of its distance
            var fresh = made.Where(m => m.Obstacles.Count > 0 && (m.Road == Enumerators.SectionRoadType.ByTheme || m.Road == Enumerators.SectionRoadType.HoleStart)).ToList();
            for (int i = 1; i < fresh.Count; i++)
                if (!fresh[i - 1].Obstacles.Any(o => o.Type == Obstacle.CryingJimmi))
                    Assert.True(fresh[i].Index - fresh[i - 1].Index >= fresh[i].MinInterval, "obstacles at " + fresh[i - 1].Index + " and " + fresh[i].Index);
            Assert.Equal(7, made.Last().MinInterval);   // 4, then 5 after 200 sections, 6 after 350, 7 after 550
        }
    }

    /// <summary>
    /// Indexes must be in ascending order. With a gap of 5, sections 3 and 8 pass and 3 and 7 fail.
    /// </summary>
    static void AssertApart(List<int> indexes, int gap, string what)
    {
        for (int i = 1; i < indexes.Count; i++)
            Assert.True(indexes[i] - indexes[i - 1] >= gap, what + " at " + indexes[i - 1] + " and " + indexes[i]);
    }

    [Fact]
    public void Randomizer_PairsOnlyCompatibleObstacles_AndLeavesAWayThrough()
    {
        Game.Start("GameRunner", d => { d.TutorialCompleted = true; d.ChaptersCompletedTimes[0] = 2; });   // every obstacle in play
        var r = new Randomizer();

        // Examples of unsafe pairs: two size-2 roots, branches over a hole, roots with branches,
        // and web with darkness. Web with roots is allowed, and a size-3 root rules out a jaw
        // while a size-2 root allows one.
        Assert.False(r.Compatible(Obstacle.Roots, 2, Obstacle.Roots, 2));
        Assert.False(r.Compatible(Obstacle.Branches, 2, Obstacle.Hole, 1));
        Assert.False(r.Compatible(Obstacle.Roots, 2, Obstacle.Branches, 2));
        Assert.False(r.Compatible(Obstacle.Web, 1, Obstacle.Darkness, 1));
        Assert.True(r.Compatible(Obstacle.Web, 1, Obstacle.Roots, 2));
        Assert.False(r.Compatible(Obstacle.Stick, 3, Obstacle.Darkness, 1));        // a lonely obstacle
        Assert.False(r.Compatible(Obstacle.Roots, 3, Obstacle.Jaw, 1));
        Assert.True(r.Compatible(Obstacle.Roots, 2, Obstacle.Jaw, 1));
        Assert.True(r.Compatible(Obstacle.Hole, 1, Obstacle.Branches, 2));

        // Adding cells already blocked fails. Adding the upper cells over blocked lower ones
        // passes, and adding nothing always passes.
        Assert.False(r.Passable(Flag.Down_Left | Flag.Down_Middle, Flag.Down_Middle));
        Assert.True(r.Passable(Flag.Down_Left | Flag.Down_Middle, Flag.Up_Left | Flag.Up_Middle));
        Assert.True(r.Passable(Flag.Down_Left, Flag.None));
        Assert.True(r.Enough(Flag.Down_Left | Flag.Down_Middle | Flag.Down_Right | Flag.Up_Left | Flag.Up_Middle));
        Assert.False(r.Enough(Flag.Down_Left | Flag.Down_Middle | Flag.Down_Right | Flag.Up_Left | Flag.Up_Middle | Flag.Up_Right));

        // A size-3 root fills the whole lower row, and a stick fills the whole upper row.
        Assert.Equal(Flag.Down_Left | Flag.Down_Middle | Flag.Down_Right, Flags(r, Obstacle.Roots, 3));
        Assert.Equal(Flag.Up_Left | Flag.Up_Middle | Flag.Up_Right, r.Init(Obstacle.Stick).TypeFlag);
        ObstacleInfo branches = r.Init(Obstacle.Branches);
        // Branches fill two upper cells on the side of their line: left and middle for a negative
        // line, otherwise middle and right.
        Assert.Equal(branches.Line < 0 ? Flag.Up_Left | Flag.Up_Middle : Flag.Up_Middle | Flag.Up_Right, branches.TypeFlag);

        // every section the game builds from the randomizer leaves a lane the girl can run, jump or slide through
        for (int seed = 1; seed <= 3; seed++)
        {
            Random.seed = seed;
            var made = new Randomizer();
            made.MakeCurrent();
            for (int n = 0; n < 500; n++)
            {
                var section = new Section(Vector3.zero);
                // When the hole cannot be jumped, a lane with a hole beneath it is never passable.
                bool longHole = !made.IsHoleJumpable();
                Assert.True(Enumerable.Range(0, 3).Any(lane => WayThrough(section, lane, longHole)), "no way through section " + n + " (seed " + seed + ")");
                // Each section is destroyed before the next is built, so 500 sections do not pile
                // up in the scene.
                section.Destroy();
            }

            // two obstacles in a section: compatible types on cells of their own
            foreach (Made m in Generate(new Randomizer(), 700).Where(m => m.Obstacles.Count == 2))
            {
                // Pairs in one section must be compatible types on disjoint cells. A web always
                // shares its partner's line.
                ObstacleInfo a = m.Obstacles[0], b = m.Obstacles[1];
                Assert.True(r.Compatible(a.Type, a.Size, b.Type, b.Size), a.Type + " with " + b.Type + " in " + m.Index);
                Assert.Equal(Flag.None, a.TypeFlag & b.TypeFlag);
                if (b.Type == Obstacle.Web)
                    Assert.Equal(a.Line, b.Line);
            }
        }
    }

    [Fact]
    public void Randomizer_PutsOneLaneObstaclesOnEveryLane()
    {
        Game.Start("MainMenu");
        var r = new Randomizer();
        foreach (Obstacle type in new[] { Obstacle.Scarecrow, Obstacle.Buried, Obstacle.ThousandEyes, Obstacle.CryingJimmi, Obstacle.Jaw })
            Assert.Equal(new[] { -1, 0, 1 }, Enumerable.Range(0, 200).Select(i => r.Init(type).Line).Distinct().OrderBy(l => l));
    }

    [Fact]
    public void Randomizer_HorrorEventsPlayEachOfTheWerewolfsAndTheWitchsSounds()
    {
        Game.Start("MainMenu");
        // Generating 1000 sections triggers horror events that add AudioSources to the sound
        // manager. Their distinct clip names must be exactly these five.
        Generate(new Randomizer(), 1000);
        var played = MainApp.SoundManager.gameObject.GetComponents<AudioSource>().Select(s => s.clip.name).Where(n => n.StartsWith("WereWolf") || n.StartsWith("Witch"));
        Assert.Equal(new[] { "WereWolfHowl1", "WereWolfHowl2", "WitchAttack1", "WitchAttack2", "WitchAttack3" }, played.Distinct().OrderBy(n => n));
    }

    static Flag Flags(Randomizer r, Obstacle type, int size)
    {
        // Size is chosen at random, so this draws up to 100 times. None comes back if the size
        // never appears, which fails the comparison.
        for (int i = 0; i < 100; i++)
        {
            ObstacleInfo o = r.Init(type);
            if (o.Size == size)
                return o.TypeFlag;
        }
        return Flag.None;
    }

    static bool WayThrough(Section s, int lane, bool longHole)
    {
        // Row 0 is the lower cell and row 1 the upper. A lane is passable with nothing below, with
        // darkness below, or with nothing above so she can jump the lower obstacle.
        Obstacle down = s.ObstacleInfoArr[0, lane].Type, up = s.ObstacleInfoArr[1, lane].Type;
        if (down == Obstacle.Hole && longHole)
            return false;
        return down == Obstacle.None || down == Obstacle.Darkness || up == Obstacle.None;
    }

    [Fact]
    public void TutorialRandomizer_ScriptsItsSixObstacleSections_AndNothingElse()
    {
        Game.Start("MainMenu");
        List<Made> made = Generate(new TutorialRunnerRandomizer(), 60);
        // Each obstacle section is keyed by its index as "Type@Line xSize" strings, so the whole
        // script is compared at once.
        var scripted = made.Where(m => m.Obstacles.Count > 0).ToDictionary(m => m.Index, m => string.Join(" ", m.Obstacles.Select(o => o.Type + "@" + o.Line + "x" + o.Size)));
        Assert.Equal(new Dictionary<int, string>
        {
            { 12, "Roots@-1x2" }, { 20, "Branches@1x2" }, { 28, "Roots@0x3" }, { 36, "Branches@-1x2" },
            { 44, "Jaw@-1x1 Jaw@0x1 Jaw@1x1" }, { 48, "SpiderClown@-1x1 SpiderClown@1x1" },
        }, scripted);
        // No section gets a bonus or leaves the ByTheme road, and the theme stays Forest.
        Assert.All(made, m => Assert.Equal(Enumerators.BonusType.None, m.Bonus));
        Assert.All(made, m => Assert.Equal(Enumerators.SectionRoadType.ByTheme, m.Road));
        Assert.Equal(Enumerators.SectionTheme.Forest, RunnerConfig.CurrentTheme);
    }

    /// <summary>A randomizer that hands the section exactly the obstacles, hole state and theme a test sets.</summary>
    class Scripted : RunnerRandomizer
    {
        /// <summary>
        /// Next is copied on every call, so a section cannot change the list the test holds.
        /// </summary>
        public List<ObstacleInfo> Next = new List<ObstacleInfo>();
        /// <summary>
        /// Construction makes this the current instance, so every new Section uses it.
        /// </summary>
        public Scripted() { _instance = this; }
        /// <summary>
        /// The index is the position within a long hole, counted from 1, and the length is its
        /// number of sections.
        /// </summary>
        public void Hole(int index, int length) { _longHoleIndex = index; _longHoleLength = length; }
        public void Finish(int index) { _finishHoleIndex = index; }
        public override List<ObstacleInfo> GetNextObstaclesInfoList() { return Next.Select(o => new ObstacleInfo { Type = o.Type, Line = o.Line, Size = o.Size }).ToList(); }
        /// <summary>
        /// IncrementParams does nothing, so hole and finish state changes only through the test's
        /// calls.
        /// </summary>
        public override void IncrementParams() { }
        /// <summary>
        /// No bonuses and no honey drops, so sections contain only what the test sets.
        /// </summary>
        public override Enumerators.BonusType GetBonusType() { return Enumerators.BonusType.None; }
        public override Enumerators.HoneyDropType GetHoneyDropType() { return Enumerators.HoneyDropType.None; }
    }

    static string[] Children(Section s)
    {
        // The private _sectionContainer is read by reflection, and its direct children's names are
        // listed.
        return ((GameObject)Game.Get(s, "_sectionContainer")).transform.Cast<Transform>().Select(t => t.name).ToArray();
    }

    [Fact]
    public void Sections_AreBuiltByTheirRoadTypeAndTheme()
    {
        Game.Start("GameRunner", d => d.TutorialCompleted = true);
        var r = new Scripted();
        RunnerConfig.ThemeChangeIndex = -3;

        r.Next.Add(new ObstacleInfo { Type = Obstacle.Hole, Line = 0, Size = 1 });
        var expected = new[] { Enumerators.SectionRoadType.HoleStart, Enumerators.SectionRoadType.HoleMiddle, Enumerators.SectionRoadType.HoleEnd };
        float[][] window = { new[] { 0.65f, 1f }, new[] { 0f, 1f }, new[] { 0f, 0.35f } };
        // A 3-section hole maps positions 1, 2 and 3 to start, middle and end. The covered span is
        // 0.65–1, 0–1 and 0–0.35 of each section.
        for (int i = 0; i < 3; i++)
        {
            r.Hole(i + 1, 3);
            var hole = new Section(Vector3.zero);
            Assert.Equal(3, Children(hole).Count(n => n == expected[i] + "(Clone)"));   // the road tile and a piece beside each side lane
            ObstacleInfo info = hole.ObstacleInfoArr[0, 1];
            Assert.Equal(Obstacle.Hole, info.Type);
            Assert.Equal(window[i], new[] { info.StartObstaclePos, info.EndObstaclePos });
        }
        // Hole(0, -1) ends the long hole. Finish(1) builds a finish hole start, and Finish(0)
        // clears it again.
        r.Hole(0, -1);
        r.Finish(1);
        r.Next = new List<ObstacleInfo> { new ObstacleInfo { Type = Obstacle.FinishHole } };
        var finish = new Section(Vector3.zero);
        Assert.Contains("FinalHoleStart(Clone)", Children(finish));
        Assert.True(finish.HasAdditiveObstacle(Obstacle.FinishHole));
        r.Finish(0);

        r.Next = new List<ObstacleInfo> { new ObstacleInfo { Type = Obstacle.Branches, Line = -1, Size = 2 } };
        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Forest;
        var forest = new Section(Vector3.zero);
        Assert.Contains("Branch_x2_L(Clone)", Children(forest));
        Assert.Contains("BlueFireFly(Clone)", Children(forest));
        Assert.Contains(Children(forest), n => n.StartsWith("tile_road_0"));
        // Left branches of size 2 fill the upper cells of lanes 0 and 1 and leave lane 2 open.
        Assert.Equal(new[] { Obstacle.Branches, Obstacle.Branches, Obstacle.None }, Enumerable.Range(0, 3).Select(l => forest.ObstacleInfoArr[1, l].Type));
        Assert.Equal(Enumerators.SectionTheme.Forest, forest.ThemeType);

        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Mushrooms;     // no branches grow there
        var mushrooms = new Section(Vector3.zero);
        Assert.DoesNotContain("Branch_x2_L(Clone)", Children(mushrooms));
        Assert.DoesNotContain("BlueFireFly(Clone)", Children(mushrooms));
        // The same scripted branches leave the mushroom section with no obstacle at all.
        Assert.False(mushrooms.HasAnyObstacle());
        Assert.Equal(Enumerators.SectionTheme.Mushrooms, mushrooms.ThemeType);

        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Swamp;         // one tree a side
        r.Next.Clear();
        var swamp = new Section(Vector3.zero);
        Assert.Equal(2, Children(swamp).Count(n => n.StartsWith("Tree_0")));
        Assert.DoesNotContain(Children(swamp), n => n.Contains("Flower") || n.Contains("Brushes"));

        r.Next = new List<ObstacleInfo> { new ObstacleInfo { Type = Obstacle.SpiderClown, Line = -1, Size = 1 } };
        // A spider set on line -1 counts as an obstacle until ClearAll removes it.
        var spider = new Section(Vector3.zero);
        Assert.True(spider.HasAnyObstacle());
        spider.ClearAll();                                                  // as the candle rune clears the sections ahead
        Assert.False(spider.HasAnyObstacle());
    }

    [Fact]
    public void PrefabHolder_AsksForTheThemesOwnPrefabs_AndFallsBackToThePlainOnes()
    {
        Game.Start("GameRunner", d => d.TutorialCompleted = true);
        RunnerPrefabHolder holder = RunnerPrefabHolder.Instance;
        string[] themed = { "Swamptile_road_02", "ForestToSwamptile_road_01", "ForestToSwamptile_road_02", "ForestToSwamptile_ground_L_0", "ForestToSwamptile_ground_L_1", "ForestToSwampback_plane_L" };
        foreach (string name in themed)
            ((List<GameObject>)Game.Get(holder, "_groundTiles")).Add(Asset(name));
        ((List<GameObject>)Game.Get(holder, "_decorations")).AddRange(new[] { Asset("ForestTree_01"), Asset("SwampTree_01") });
        var ground = Enumerators.RunnerPrefabType.GroundTile;
        var decor = Enumerators.RunnerPrefabType.Decor;

        RunnerConfig.ThemeChangeIndex = -3;
        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Swamp;
        // Themed lookups use the theme name as a prefix. Swamptile_road_02 exists, while
        // tile_road_01 and Tree_02 have no swamp version and fall back to the plain prefab.
        Assert.Equal("Swamptile_road_02", holder.GetObjectByType("tile_road_02", ground).name);
        Assert.Equal("tile_road_01", holder.GetObjectByType("tile_road_01", ground).name);
        Assert.Equal("SwampTree_01", holder.GetObjectByType("Tree_01", decor).name);
        Assert.Equal("Tree_02", holder.GetObjectByType("Tree_02", decor).name);

        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.ForestToSwamp;
        RunnerConfig.PreviousTheme = Enumerators.SectionTheme.Forest;
        RunnerConfig.NextTheme = Enumerators.SectionTheme.Swamp;
        RunnerConfig.ThemeChangeIndex = 0;
        // During ForestToSwamp the tile number follows ThemeChangeIndex. At 0, tile_road_03
        // becomes _01 and tile_ground_L_1 becomes L_0. At 1 they become _02 and L_1. Decorations
        // use the previous theme at 0 and the next at 1.
        Assert.Equal("ForestToSwamptile_road_01", holder.GetObjectByType("tile_road_03", ground).name);
        Assert.Equal("ForestToSwamptile_ground_L_0", holder.GetObjectByType("tile_ground_L_1", ground).name);
        Assert.Equal("ForestToSwampback_plane_L", holder.GetObjectByType("back_plane_L", ground).name);
        Assert.Equal("ForestTree_01", holder.GetObjectByType("Tree_01", decor).name);
        RunnerConfig.ThemeChangeIndex = 1;
        Assert.Equal("ForestToSwamptile_road_02", holder.GetObjectByType("tile_road_03", ground).name);
        Assert.Equal("ForestToSwamptile_ground_L_1", holder.GetObjectByType("tile_ground_L_0", ground).name);
        Assert.Equal("SwampTree_01", holder.GetObjectByType("Tree_01", decor).name);

        // All six transition names parse back to themes with the same text.
        foreach (string from in new[] { "Forest", "Swamp", "Mushrooms" })
            foreach (string to in new[] { "Forest", "Swamp", "Mushrooms" }.Where(t => t != from))
                Assert.Equal(from + "To" + to, Enumerators.ToSectionTheme(from + "To" + to).ToString());
        // Theme and change index are reset so later tests do not start mid-transition.
        RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Forest;
        RunnerConfig.ThemeChangeIndex = -2;
    }

    static GameObject Asset(string name)
    {
        var go = new GameObject(name);
        Engine.MakeAsset(go);
        return go;
    }

    [Fact]
    public void SpecialEffects_EndByTimeOrDistanceAtTheirLevel_OrWhenRemoved()
    {
        // The magnet's upgrade level 2 gives it the longer duration in the comment below.
        Game.Run(d => d.BuyableRunesUpgradeIndexes[(int)Enumerators.BuyableRuneType.MagnetRune] = 2);
        var effects = SpecialEffectsActivityManager.Instance;
        effects.AddEffect(Enumerators.SpecialEffectType.Magnet, Enumerators.SpecialEffectCounterType.Time);            // 7 s at level 2
        effects.AddEffect(Enumerators.SpecialEffectType.WingsInvul, Enumerators.SpecialEffectCounterType.Time);        // 5 s
        effects.AddEffect(Enumerators.SpecialEffectType.CloudInvul, Enumerators.SpecialEffectCounterType.Distance);    // 10 m
        effects.AddEffect(Enumerators.SpecialEffectType.SpeedPenalty, Enumerators.SpecialEffectCounterType.RemoveOnCall);
        effects.AddEffect(Enumerators.SpecialEffectType.SpeedPenalty, Enumerators.SpecialEffectCounterType.RemoveOnCall);
        float start = RunnerConfig.CurrentDistance, t0 = Time.time;

        // Cloud invulnerability counts distance. It ends between 10 and 10.5 m after being added.
        Assert.True(Game.Until(() => !Game.Effect(Enumerators.SpecialEffectType.CloudInvul), 10f));
        Assert.InRange(RunnerConfig.CurrentDistance - start, 10f, 10.5f);
        // Checks 0.15 s either side of 5 s and 7 s show each timed effect ends at its duration,
        // not a frame early or a second late.
        Game.Until(() => Time.time >= t0 + 4.85f);
        Assert.True(Game.Effect(Enumerators.SpecialEffectType.WingsInvul));
        Game.Until(() => Time.time >= t0 + 5.15f);
        Assert.False(Game.Effect(Enumerators.SpecialEffectType.WingsInvul));
        Game.Until(() => Time.time >= t0 + 6.85f);
        Assert.True(Game.Effect(Enumerators.SpecialEffectType.Magnet));
        Game.Until(() => Time.time >= t0 + 7.15f);
        Assert.False(Game.Effect(Enumerators.SpecialEffectType.Magnet));

        Assert.True(Game.Effect(Enumerators.SpecialEffectType.SpeedPenalty));       // no counter: stays until removed
        effects.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);
        Assert.False(Game.Effect(Enumerators.SpecialEffectType.SpeedPenalty));      // added twice, kept once
    }

    [Fact]
    public void Store_PricesComeFromTheConfig_LevelsStopAtTheLastUpgradeValue()
    {
        Game.Start("MainMenu");
        // HoneyPot's expected price comes from CandyPackRuneCost.
        var costs = new Dictionary<Enumerators.BuyableRuneType, int>
        {
            { Enumerators.BuyableRuneType.FireRune, RunnerConfig.FireBallRuneCost }, { Enumerators.BuyableRuneType.CandleRune, RunnerConfig.CandleRuneCost },
            { Enumerators.BuyableRuneType.CloudRune, RunnerConfig.CloudRuneCost }, { Enumerators.BuyableRuneType.HoneyPotRune, RunnerConfig.CandyPackRuneCost },
            { Enumerators.BuyableRuneType.MagnetRune, RunnerConfig.MagnetRuneCost }, { Enumerators.BuyableRuneType.WingsRune, RunnerConfig.WingsRuneCost },
        };
        PlayerData stats = Game.Stats;
        foreach (var pair in costs)
        {
            Enumerators.BuyableRuneType type = pair.Key;
            StoreItem item = StoreConfig.GetStoreItemByRuneType(type);
            Assert.Equal(type, StoreItems.NameToRuneType(item.Name));
            Assert.Equal(pair.Value, item.Price);

            // With 2 × price − 1 drops only one buy fits. At a price of 10, 19 drops become 9, and
            // the second buy is refused.
            stats.TotalHoneyDropsCount = item.Price * 2 - 1;
            item.Buy();
            item.Buy();
            Assert.Equal(1, stats.BuyableRunesCount[(int)type]);
            Assert.Equal(item.Price - 1, stats.TotalHoneyDropsCount);

            // Upgrading to level 1 costs the first upgrade price, so Length − 1 upgrades spend all
            // but the last price. With prices {100, 200, 300}: 600 − 300 leaves 300, and a third
            // upgrade at the top level is refused.
            stats.TotalHoneyDropsCount = item.UpgradePrices.Sum();
            float value = RunesUpgradeValues.GetCurrentRuneValue(type);
            for (int level = 1; level < item.UpgradePrices.Length; level++)
            {
                item.Upgrade();
                Assert.Equal(level, stats.BuyableRunesUpgradeIndexes[(int)type]);
                Assert.True(RunesUpgradeValues.GetCurrentRuneValue(type) > value, type + " level " + level);
                value = RunesUpgradeValues.GetCurrentRuneValue(type);
            }
            item.Upgrade();
            Assert.Equal(item.UpgradePrices.Length - 1, stats.BuyableRunesUpgradeIndexes[(int)type]);
            Assert.Equal(item.UpgradePrices.Last(), stats.TotalHoneyDropsCount);
        }
        try
        {
            // The item's price is read live from RunnerConfig, so changing the config changes it.
            // The finally block puts the old cost back.
            RunnerConfig.MagnetRuneCost = 42;
            Assert.Equal(42, StoreConfig.GetStoreItemByRuneType(Enumerators.BuyableRuneType.MagnetRune).Price);
        }
        finally
        {
            RunnerConfig.MagnetRuneCost = costs[Enumerators.BuyableRuneType.MagnetRune];
        }
    }

    [Fact]
    public void PopupManager_KeepsOnePopup_TheSameTypeAgainClosesIt()
    {
        Game.Start("MainMenu");
        Game.Wait(1f);
        int closed = 0;
        // While this popup is open timeScale is 0. The close callback counts how many times the
        // Settings popup closes.
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.Settings, (p, e) => closed++, null, MainMenuPrefabHolder.Instance.GetPrefab("Settings"));
        Game.Wait(1f);
        Assert.Equal(0f, Time.timeScale);
        // Another type is ignored while one popup is open: Settings stays and no store popup is
        // created.
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.Store, null, null, MainMenuPrefabHolder.Instance.GetPrefab("Store"));
        Game.Wait(1f);
        Assert.True(MainApp.PopupManager.HasPopup(Enumerators.PopupType.Settings));
        Assert.Null(Game.Component<PopupStore>());
        Assert.Equal(1, Engine.SceneObjects.Count(g => g.GetComponent<PopupBase>() != null));

        // Opening the same type again closes it, runs its callback once, and restores timeScale 1.
        MainApp.PopupManager.OpenPopup(Enumerators.PopupType.Settings, null, null, MainMenuPrefabHolder.Instance.GetPrefab("Settings"));
        Game.Wait(1f);
        Assert.False(MainApp.PopupManager.HasAnyPopup());
        Assert.Equal(0, Engine.SceneObjects.Count(g => g.GetComponent<PopupBase>() != null));
        Assert.Equal(1, closed);
        Assert.Equal(1f, Time.timeScale);
    }
}
