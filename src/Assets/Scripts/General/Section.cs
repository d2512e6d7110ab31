/*
 * Builds one stretch of the runner track: a container GameObject holding the road tile, side
 * ground, side decor, obstacles, enemies and pickups, plus a grid of ObstacleInfo cells that later
 * queries read. Generate is the entry point and runs clearAndInit first, because that step creates
 * the container and the grid that every later step writes into or reads. Obstacles are generated
 * before decor and bonuses because generateObstacle fills the grid and overrides decorArray slots,
 * and generateSideDecor and generateBonuses both read that state. When the static CandleCondition
 * is set, a reduced path lays only a plain road tile and a line of honey drops. Some spawned
 * objects are unparented from the container, so ClearAll destroys them separately through
 * SectionEnemies and the crying controller.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// A Section can be reused. Generate, ClearAll and Destroy each replace or discard the container,
/// and they reset different subsets of the public fields.
/// </summary>
public class Section
{
    public Vector3 Position;
    /// <summary>
    /// Parent of every object this section spawns, except those whose parent is set back to null.
    /// Destroying this object removes the road, decor and bonuses in one call.
    /// </summary>
    private GameObject _sectionContainer = null;
    /// <summary>
    /// Indexed as [side, slot], like decorArray. Only rows 1 (left) and 2 (right) are written, and
    /// slot 1 sits half a section length further along z than slot 0.
    /// </summary>
    private GameObject[,] _sideDecor = new GameObject[4, 2];
    /// <summary>
    /// Set only by generateRoad, and stays null if no prefab matched. makeShadow reads it.
    /// </summary>
    private GameObject _road = null;

    /// <summary>
    /// Bonus and honey objects created for this section. They are children of the container, so
    /// clearing this list does not destroy them.
    /// </summary>
    public List<GameObject> bonuses = new List<GameObject>();

    /// <summary>
    /// Holds an obstacle that takes no grid cell (finish hole, spider, fairies, slug, web). Some
    /// cases replace this reference with the list's own ObstacleInfo instead of writing its Type.
    /// </summary>
    public ObstacleInfo AdditiveObstacle = null;
    /// <summary>
    /// Sized [2, LineCount]. Several cells can point at the same ObstacleInfo instance, so changing
    /// one cell's Type changes all of them.
    /// </summary>
    public ObstacleInfo[,] ObstacleInfoArr = null; // 0 ряд нижний, 1 ряд верхний

    /// <summary>
    /// Chosen per section by generateBonuses. None means that only honey drops, if any, are
    /// spawned.
    /// </summary>
    public Enumerators.BonusType BonusType = Enumerators.BonusType.None;
    public Enumerators.HoneyDropType HoneyDropType = Enumerators.HoneyDropType.None;

	/// <summary>
	/// Enemies whose parent was cleared, so ClearAll must destroy them explicitly; they do not go
	/// away with the container.
	/// </summary>
	public List<Enemy> SectionEnemies = new List<Enemy> ();
    public Enumerators.SectionTheme ThemeType;
    /// <summary>
    /// Per-side decor choice, [side, slot], with rows 1 and 2 used. Random is resolved to a
    /// concrete type when the decor is built, and obstacle cases may force Tree or Brushes first.
    /// </summary>
    Enumerators.SectionDecorType[,] decorArray = new Enumerators.SectionDecorType[4, 2];
	/// <summary>
	/// Taken from the randomizer's current section index. It names the container and drives the
	/// every-third-section honey lane change in candle mode.
	/// </summary>
	int _sectionNumber = 0;

    /// <summary>
    /// Static, so it switches every section to the reduced candle generation at once, both in
    /// Generate and in ClearAll.
    /// </summary>
    public static bool CandleCondition = false;

    public Section(Vector3 position)
    {
        Generate(position);
    }

    /// <summary>
    /// Honey lane shared by all sections in candle mode. The value -2 means no lane has been picked
    /// yet; after the first pick it stays in -1..1.
    /// </summary>
    static int _lastHoneyLine = -2;

    /// <summary>
    /// Scans only the container's direct children and returns true as soon as one name contains
    /// "ground". The side ground tiles and the candle road tile match this check.
    /// </summary>
    public bool NoCandleCondition()
    {
        foreach (Transform child in _sectionContainer.transform)
        {
            if (child.name.Contains("ground"))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Allocates a fresh grid and a fresh additive slot. Every cell gets its own ObstacleInfo,
    /// whose Type is presumably None, which the Has* queries compare against.
    /// </summary>
    void ObstacleInfoArrInit()
    {
        // Row 0 is the lower row and row 1 the upper row. The column count follows
        // RunnerConfig.LineCount at the moment of the call.
        ObstacleInfoArr = new ObstacleInfo[2, RunnerConfig.LineCount];
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                ObstacleInfoArr[i, j] = new ObstacleInfo();
            }
        }

        AdditiveObstacle = new ObstacleInfo();
    }

    /// <summary>
    /// The step order matters. Obstacles must be in the grid before side decor checks roots and
    /// branches in the outer columns, and before bonuses pick cells and call HasAnyObstacle.
    /// </summary>
    public void Generate(Vector3 position)
    {
        clearAndInit(position);

        if (CandleCondition)
        {
            generateOnCandleCondition();
        }
        else
        {
            // Consumes the randomizer's next obstacle list for this section. generateObstacle may
            // change entries in place, for example setting Type to None or moving a Darkness line.
            generateObstacle(RunnerRandomizer.Instance.GetNextObstaclesInfoList());
            generateSideDecor();
            generateBonuses();
            generateRoad();
            generateBasicObjects();
            generateFireFlies();
        }

        // Records the theme that was current while this section was built, whichever path ran.
        ThemeType = RunnerConfig.CurrentTheme;

        // Runs once per Generate call, after every randomizer query made during generation.
        RunnerRandomizer.Instance.IncrementParams();
    }

    /// <summary>
    /// Rebuilds the section in place as a candle section at the same Position and with the same
    /// number. The old container and all of its children are destroyed first.
    /// </summary>
    public void ClearAll()
    {
        GameObject.Destroy(_sectionContainer);
        _sectionContainer = new GameObject("Section_" + _sectionNumber);
        _sectionContainer.transform.position = Position;

        bonuses.Clear();

        // Writes None into every shared ObstacleInfo rather than allocating new ones. Objects
        // taken from the generation list are therefore changed as well.
        foreach (ObstacleInfo obstacleInfo in ObstacleInfoArr)
        {
            obstacleInfo.Type = Enumerators.SectionObstacleType.None;
        }
        // If AdditiveObstacle was replaced by a list entry during generation, this write changes
        // that entry's Type too.
        AdditiveObstacle.Type = Enumerators.SectionObstacleType.None;

        CryingJimmiController.DestroyAllJimmis();

        // These enemies were unparented in generateObstacle, so destroying the container did not
        // remove them. The null checks skip enemies that were already destroyed elsewhere.
        foreach (var enemy in SectionEnemies)
        {
            if (enemy != null && enemy.gameObject != null)
                GameObject.Destroy(enemy.gameObject);
        }
        SectionEnemies.Clear();

        // Refills the new, empty container. No obstacles, decor or side ground are created here.
        generateOnCandleCondition();
    }

    void generateOnCandleCondition()
    {    
        // Random.Range(1, 4) returns 1, 2 or 3, so the tile name is one of tile_road_01 through
        // tile_road_03. Unlike generateRoad, this call does not assign _road.
        Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("tile_road_0" + Random.Range(1, 4), Enumerators.RunnerPrefabType.GroundTile),
             Vector3.zero, _sectionContainer.transform, new Vector3(0.010f, 0.010f, 0.010f));

        generateBonusesOnCandleCondition();
    }

    /// <summary>
    /// Seeds the decor plan, allocates the grid, and creates the container. It must run before any
    /// generate step, because they all write into these.
    /// </summary>
    void clearAndInit(Vector3 position)
    {
        // Random.Range(0, 100) gives 0..99, so values 0..69 pick Tree: a 70% chance for the near
        // slot on each side. The far slot is always left Random.
        decorArray[1, 0] = Random.Range(0, 100) < 70 ? Enumerators.SectionDecorType.Tree : Enumerators.SectionDecorType.Random;
        decorArray[1, 1] = Enumerators.SectionDecorType.Random;
        decorArray[2, 0] = Random.Range(0, 100) < 70 ? Enumerators.SectionDecorType.Tree : Enumerators.SectionDecorType.Random;
        decorArray[2, 1] = Enumerators.SectionDecorType.Random;

		_sectionNumber = RunnerRandomizer.Instance.GetCurrentSectionIndex();

        ObstacleInfoArrInit();

		// Forgets the previous run's enemy references without destroying them. After a Generate
		// that follows an earlier Generate, only ClearAll or the enemies' own code remove the old
		// objects.
		SectionEnemies.Clear ();

        Position = position;
        // The new container is named after the section number, so names repeat if two sections
        // share an index.
        _sectionContainer = new GameObject("Section_" + _sectionNumber);
        _sectionContainer.transform.position = Position;
    }

    /// <summary>
    /// Logs every grid cell as container name, [row, column] and type, followed by the additive
    /// obstacle type, between separator lines.
    /// </summary>
    public void PrintDebug()
    {
        Debug.Log("****************************");
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                Debug.Log(_sectionContainer.name + " [" + i + "," + j + "]: " + ObstacleInfoArr[i, j].Type);
            }
        }
        Debug.Log(_sectionContainer.name + " additive: " + AdditiveObstacle.Type);
        Debug.Log("****************************");
    }

    /// <summary>
    /// Paints a branch shadow onto the road texture. It only acts when branches are in the grid,
    /// the road type is ByTheme and no hole is present, and it needs generateRoad to have set _road
    /// first.
    /// </summary>
    void makeShadow()
    {
        if (HasObstacle (Enumerators.SectionObstacleType.Branches) && RunnerRandomizer.Instance.GetRoadType () == Enumerators.SectionRoadType.ByTheme && !HasObstacle (Enumerators.SectionObstacleType.Hole))
        {
            bool isBranchForCenter = false;
            int branchY = 125;

            // The shadow's vertical pixel position depends on which road tile variant was spawned:
            // 125 by default, 450 for road_02 and 870 for road_03.
            if(_road.name.Contains("road_02"))
            {
                branchY = 450;
            }
            else if(_road.name.Contains("road_03"))
            {
                branchY = 870;
            }

            // Only the upper cell in column 2 is checked. If it holds branches the shadow is drawn
            // normally at x 425; otherwise it is drawn mirrored at x 325.
            if (ObstacleInfoArr[1, 2].Type == Enumerators.SectionObstacleType.Branches)
            {
                isBranchForCenter = true;
            }

            if (isBranchForCenter)
            {
                // The returned texture replaces the material's main texture. Both draw calls take
                // the current texture as their base.
                _road.renderer.material.mainTexture = TextureManip.DrawTextureOnTexture(_road.renderer.material.mainTexture as Texture2D, RunnerPrefabHolder.Instance.GetTexture("BranchShadow") as Texture2D, 425, branchY);
            }
            else
            {
                _road.renderer.material.mainTexture = TextureManip.DrawTextureInversedOnTexture(_road.renderer.material.mainTexture as Texture2D, RunnerPrefabHolder.Instance.GetTexture("BranchShadow") as Texture2D, 325, branchY);
            }
        }
    }

	/// <summary>
	/// Chooses the road tile prefab from the randomizer's road type. Hole-related types use a
	/// prefab of the same name, and every other type uses a random plain tile.
	/// </summary>
	void generateRoad()
    {
		Enumerators.SectionRoadType roadType = RunnerRandomizer.Instance.GetRoadType();

        // In candle mode the hole variants are overridden and a plain themed tile is always used.
        if (CandleCondition)
        {
            roadType = Enumerators.SectionRoadType.ByTheme;
        }

        GameObject currentTile;
        switch (roadType)
        {
            case Enumerators.SectionRoadType.FinalHoleStart:
            case Enumerators.SectionRoadType.FinalHoleEnd:
                // For hole types the enum name is the prefab key, so renaming an enum value
                // requires a GroundTile prefab with the new name.
                currentTile = RunnerPrefabHolder.Instance.GetObjectByType(roadType.ToString(), Enumerators.RunnerPrefabType.GroundTile);
                break;
            case Enumerators.SectionRoadType.HoleStart:
            case Enumerators.SectionRoadType.HoleMiddle:
                currentTile = RunnerPrefabHolder.Instance.GetObjectByType(roadType.ToString(), Enumerators.RunnerPrefabType.GroundTile);
                break;
            case Enumerators.SectionRoadType.HoleEnd:
                currentTile = RunnerPrefabHolder.Instance.GetObjectByType(roadType.ToString(), Enumerators.RunnerPrefabType.GroundTile);
                break;
            default:
                // Same 1..3 variant pick as the candle tile: tile_road_01, tile_road_02 or
                // tile_road_03.
                currentTile = RunnerPrefabHolder.Instance.GetObjectByType("tile_road_0" + Random.Range(1, 4), Enumerators.RunnerPrefabType.GroundTile);
                break;
        }

        // If no prefab is found, no road object is created and _road keeps its previous value
        // (null after a new Section).
        if (currentTile != null)
            _road = Utilites.CreateObject (currentTile, _sectionContainer, Vector3.zero);
    }

    /// <summary>
    /// Places the left and right side ground tiles one SectionWidth to each side. Back planes are
    /// added only when the randomizer asks for them.
    /// </summary>
    void generateBasicObjects()
    {
        for (int i = 0; i < 2; i++)
        {
            // i = 0 gives "tile_ground_L_" at x = -SectionWidth and i = 1 gives "tile_ground_R_"
            // at +SectionWidth. Random.Range(0, 2) appends variant 0 or 1.
            Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("tile_ground_" + (i == 0 ? "L_" : "R_") + Random.Range(0, 2), Enumerators.RunnerPrefabType.SideGroundTile), _sectionContainer, Vector3.right * (RunnerConfig.SectionWidth * (i == 0 ? -1 : 1)));
        }

        if (RunnerRandomizer.Instance.NeedBackPlane())
        {
            Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("back_plane_L", Enumerators.RunnerPrefabType.SideGroundTile), _sectionContainer, Vector3.zero);
            Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("back_plane_R", Enumerators.RunnerPrefabType.SideGroundTile), _sectionContainer, Vector3.zero);
        }
    }

    /// <summary>
    /// Turns each ObstacleInfo into spawned objects and grid cells. Lines are relative to the
    /// centre lane, and a column index is Line + LineCount / 2; with LineCount 3, lines -1, 0 and 1
    /// map to columns 0, 1 and 2.
    /// </summary>
    void generateObstacle(List<ObstacleInfo> ObstacleInfoList)
    {
        Vector3 obstaclePos = Vector3.zero;
        GameObject go = null;
        ObstacleInfo obstacleInfo = null;
        Enemy enemyScript = null;
        // With LineCount 3 this gives 1, the outermost line on either side of centre. The Darkness
        // case uses it.
        int centerIndex = Mathf.FloorToInt(RunnerConfig.LineCount / 2f);

        for (int i = 0; i < ObstacleInfoList.Count; i++)
        {
            obstacleInfo = ObstacleInfoList[i];
            obstaclePos = Vector3.zero;
            go = null;

            switch (obstacleInfo.Type)
            {
                // A finish hole only marks the additive slot. It spawns nothing and takes no grid
                // cell.
                case Enumerators.SectionObstacleType.FinishHole:
                    AdditiveObstacle.Type = obstacleInfo.Type;

                    break;

                case Enumerators.SectionObstacleType.Roots:
                    string rootSize;
                    // Size 2 roots pick one of two variants, giving "Root_x2_0" or "Root_x2_1".
                    // Other sizes use the plain "Root_x" + size key.
                    if (obstacleInfo.Size == 2)
                    {
                        rootSize = 2 + "_" + Random.Range(0, 2);
                    }
                    else
                    {
                        rootSize = "" + obstacleInfo.Size;
                    }

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Root_x" + rootSize, Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    if (obstacleInfo.Line <= 0)
                    {

                        decorArray[1, 0] = Enumerators.SectionDecorType.Tree;

                        for (int j = 0; j < obstacleInfo.Size; j++)
                        {
                            ObstacleInfoArr[0, j] = obstacleInfo;
                        }
                    }
                    else
                    {
                        // Right-side roots reuse the same prefab turned 180 degrees. They fill
                        // Size cells inward from the last column; with LineCount 3 and Size 2 that
                        // is columns 2 and 1.
                        go.transform.eulerAngles = new Vector3(0, 180, 0);

                        for (int j = RunnerConfig.LineCount - 1, k = 0; j >= 0 && k < obstacleInfo.Size; k++, j--)
                        {
                            ObstacleInfoArr[0, j] = obstacleInfo;
                        }

                        decorArray[2, 0] = Enumerators.SectionDecorType.Tree;
                    }

                    // Start and end values like these are set for most obstacles. Across the cases
                    // they stay within 0 to 1, as in the hole spans below.
                    obstacleInfo.StartObstaclePos = 0.35f;
                    obstacleInfo.EndObstaclePos = 0.65f;

                    break;
                case Enumerators.SectionObstacleType.Branches:
                    {
                        // Если тема с грибным лесом до, то просто не создаем объект - как бы перепрыгиваем
                        if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.ForestToMushrooms ||
                        RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Mushrooms ||
                        RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToForest ||
                        RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToSwamp ||
                        RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToMushrooms)
                        {
                            // The type becomes None and no object or cells are created, so nothing
                            // from this entry reaches the grid or the Obstacle reference.
                            obstacleInfo.Type = Enumerators.SectionObstacleType.None;
                            break;
                        }

                        if (obstacleInfo.Line < 0)
                        {
                            decorArray[1, 0] = Enumerators.SectionDecorType.Tree;
                            for (int j = 0; j < obstacleInfo.Size; j++)
                            {
                                // Branches occupy the upper row (row 1), starting from column 0.
                                ObstacleInfoArr[1, j] = obstacleInfo;
                            }

                            if (obstacleInfo.Size == 1)
                            {
                                go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Branch_x1", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                            }
                            else
                            {
                                // Two-lane branches have separate left and right prefabs. Only the
                                // one-lane prefab is rotated to serve both sides.
                                go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Branch_x2_L", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                            }
                        }
                        else
                        {
                            decorArray[2, 0] = Enumerators.SectionDecorType.Tree;

                            //  Right
                            for (int j = RunnerConfig.LineCount - 1, k = 0; j >= 0 && k < obstacleInfo.Size; k++, j--)
                            {
                                ObstacleInfoArr[1, j] = obstacleInfo;
                            }
                            if (obstacleInfo.Size == 1)
                            {
                                go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Branch_x1", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                                go.transform.eulerAngles = new Vector3(0, 180, 0);
                            }
                            else
                            {
                                go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Branch_x2_R", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                            }
                        }

                        obstacleInfo.StartObstaclePos = 0.35f;
                        obstacleInfo.EndObstaclePos = 0.65f;
                        break;
                    }
                case Enumerators.SectionObstacleType.Hole:
                    // These are the x offsets for hole pieces: one step left, the centre, and one
                    // step right.
                    Vector3 v = new Vector3(-0.00666f, 0, 0);
                    Vector3 zero = Vector3.zero;
                    Vector3 v2 = new Vector3(0.00666f, 0, 0);

                    // The prefab key is the road type's name, looked up under the Obstacle
                    // category rather than GroundTile.
                    Enumerators.SectionRoadType _roadType = RunnerRandomizer.Instance.GetRoadType();
                    switch (obstacleInfo.Size)
                    {
                        case 1:
                            // A one-lane hole marks the lower cell in its own column. With
                            // LineCount 3, Line -1 marks column 0.
                            ObstacleInfoArr[0, RunnerConfig.LineCount / 2 + obstacleInfo.Line] = obstacleInfo;
                            switch (obstacleInfo.Line)
                            {
                                case 0:
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v);
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v2);
                                    break;
                                case -1:
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, zero);
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v2);
                                    break;
                                case 1:
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, zero);
                                    Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v);
                                    break;
                            }

                            break;
                        case 2:
                            // A two-lane hole marks two lower cells from the edge on its side and
                            // spawns a single piece at the opposite offset.
                            if (obstacleInfo.Line < 0)
                            {
                                for (int j = 0; j < obstacleInfo.Size; j++)
                                {
                                    ObstacleInfoArr[0, j] = obstacleInfo;
                                }
                                Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v2);
                            }
                            else
                            {
                                for (int j = RunnerConfig.LineCount - 1, k = 0; j >= 0 && k < obstacleInfo.Size; j--, k++)
                                {
                                    ObstacleInfoArr[0, j] = obstacleInfo;
                                }
                                Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(_roadType.ToString(), Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, v);
                            }

                            break;
                        case 3:
                            // A three-lane hole marks the whole lower row and spawns no extra
                            // pieces.
                            for (int j = 0; j < RunnerConfig.LineCount; j++)
                            {
                                ObstacleInfoArr[0, j] = obstacleInfo;
                            }

                            break;
                    }
                    // The span depends on the road tile: HoleStart covers 0.65 to 1, HoleMiddle 0
                    // to 1, and HoleEnd 0 to 0.35. Any other road type leaves the span as it was.
                    switch (_roadType)
                    {
                        case Enumerators.SectionRoadType.HoleStart:
                            obstacleInfo.StartObstaclePos = 0.65f;
                            obstacleInfo.EndObstaclePos = 1f;
                            break;
                        case Enumerators.SectionRoadType.HoleMiddle:
                            obstacleInfo.StartObstaclePos = 0;
                            obstacleInfo.EndObstaclePos = 1f;
                            break;
                        case Enumerators.SectionRoadType.HoleEnd:
                            obstacleInfo.StartObstaclePos = 0;
                            obstacleInfo.EndObstaclePos = 0.35f;
                            break;
                    }

                    // go stays null for holes, so obstacleInfo.Obstacle is not assigned for them.
                    break;
                case Enumerators.SectionObstacleType.BlackCat:
                    {
                        go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("BlackCat", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                        BlackCat blackCat = go.GetComponent<BlackCat>();
                        // Random.Range(0, 100) < 50 gives an even chance of starting from the
                        // left.
                        blackCat.StartFromLeft = Random.Range(0, 100) < 50;

                        // The cat blocks the entire lower row whichever side it starts from.
                        for (int j = 0; j < RunnerConfig.LineCount; j++)
                        {
                            ObstacleInfoArr[0, j] = obstacleInfo;
                        }
                        obstacleInfo.StartObstaclePos = 0.40f;
                        obstacleInfo.EndObstaclePos = 0.60f;
                    }
                    break;

                case Enumerators.SectionObstacleType.Scarecrow:
                    {
                        // x is one lane width times Line, with the lane width computed as
                        // SectionWidth / LineCount.
                        obstaclePos.x = RunnerConfig.SectionWidth / RunnerConfig.LineCount * obstacleInfo.Line;

                        go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Scarecrow", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                        // The scarecrow fills both rows in its own column and then claims one
                        // extra upper cell next to it.
                        ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2] = obstacleInfo;
                        ObstacleInfoArr[1, obstacleInfo.Line + RunnerConfig.LineCount / 2] = obstacleInfo;

                        switch (obstacleInfo.Line)
                        {
                            // from Left
                            case -1:
                                // Line -1 also takes upper column 1. With LineCount 3 it marks
                                // [0,0], [1,0] and [1,1].
                                ObstacleInfoArr[1, 1] = obstacleInfo;
                                break;
                            case 0:
                                // On the centre line the extra upper cell is chosen at random. The
                                // left choice flips the model with a -1 x scale.
                                bool isLeft = Random.Range(0, 100) < 50 ? true : false;
                                if (isLeft)
                                {
                                    ObstacleInfoArr[1, 0] = obstacleInfo;
                                    go.transform.localScale = new Vector3(-1, 1, 1);
                                }
                                else
                                {
                                    ObstacleInfoArr[1, 2] = obstacleInfo;
                                }
                                break;
                            case 1:
                                go.transform.localScale = new Vector3(-1, 1, 1);
                                ObstacleInfoArr[1, 1] = obstacleInfo;
                                break;
                        }
                        obstacleInfo.StartObstaclePos = 0.3f;
                        obstacleInfo.EndObstaclePos = 0.7f;
                    }
                    break;

                case Enumerators.SectionObstacleType.Darkness:
                    if (obstacleInfo.Size == 2)
                    {
                        // A two-lane darkness must sit on an outer line; any other line is
                        // replaced at random by +centerIndex or -centerIndex.
                        if (obstacleInfo.Line != centerIndex && obstacleInfo.Line != -centerIndex)
                        {
                            obstacleInfo.Line = Random.Range(0, 100) >= 50 ? centerIndex : -centerIndex;
                        }

                        // Центр будет находиться в первой колейке если line = -1, смещавть в указанную сторону
                        obstaclePos.x = RunnerConfig.SectionWidth / RunnerConfig.LineCount * obstacleInfo.Line / 2f;

                        if (obstacleInfo.Line < 0)
                        {
                            for (int j = 0; j < obstacleInfo.Size; j++)
                            {
                                ObstacleInfoArr[0, j] = obstacleInfo;
                            }
                        }
                        else
                        {
                            // The right-side two-lane darkness fills the last two lower cells,
                            // counting down from the last column.
                            for (int j = RunnerConfig.LineCount - 1, k = 0; j >= 0 && k < obstacleInfo.Size; j--, k++)
                            {
                                ObstacleInfoArr[0, j] = obstacleInfo;
                            }
                        }
                    }
                    else
                    {
                        // A one-lane darkness sits on its own lane and marks one lower cell.
                        obstaclePos.x = RunnerConfig.SectionWidth / RunnerConfig.LineCount * obstacleInfo.Line;
                        ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2] = obstacleInfo;
                    }

                    // The prefab key follows the size, for example "Darkness_x2" for the two-lane
                    // version.
                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Darkness_x" + obstacleInfo.Size, Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    obstacleInfo.StartObstaclePos = 0.25f;
                    obstacleInfo.EndObstaclePos = 0.75f;
                    break;

                case Enumerators.SectionObstacleType.Stick:
                    // A stick blocks the entire upper row at the section centre.
                    for (int j = 0; j < RunnerConfig.LineCount; j++)
                    {
                        ObstacleInfoArr[1, j] = obstacleInfo;
                    }
                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Stick", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    obstacleInfo.StartObstaclePos = 0.4f;
                    obstacleInfo.EndObstaclePos = 0.6f;
                    break;

                case Enumerators.SectionObstacleType.SpiderClown:
                    // The spider hangs at twice the honey height, half a lane to the side of its
                    // line's sign. It goes into the additive slot rather than the grid.
                    obstaclePos.y = RunnerConfig.HoneyDropsY * 2.0f;

                    if (obstacleInfo.Line < 0)
                        obstaclePos.x = -RunnerConfig.LineWidth * 0.5f;
                    else
                        obstaclePos.x = RunnerConfig.LineWidth * 0.5f;

                    AdditiveObstacle = obstacleInfo;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("SpiderClown", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                    SpiderClown spiderClown = go.GetComponent<SpiderClown>();

                    // A separate WebLine object is created at the same position, and its
                    // LineRenderer is handed to the spider.
                    spiderClown.WebLine = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("WebLine", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos).GetComponent<LineRenderer>();

                    obstacleInfo.StartObstaclePos = 0.1f;
                    obstacleInfo.EndObstaclePos = 0.9f;

                    enemyScript = go.GetComponent<Enemy>();
                    enemyScript.enemyType = obstacleInfo.Type;
                    // After this the enemy is no longer under the container. It is tracked in
                    // SectionEnemies so that ClearAll can destroy it.
                    enemyScript.transform.parent = null;
                    // The passable line is the opposite side: a spider at negative x reports 1,
                    // and one at positive x reports -1.
                    enemyScript.PassableLine = obstaclePos.x < 0 ? 1 : -1;
                    enemyScript.SectionNumber = _sectionNumber;
                    SectionEnemies.Add(enemyScript);
                    break;

                case Enumerators.SectionObstacleType.Fairies:
                    AdditiveObstacle = obstacleInfo;
                    // Fairies are spawned two section lengths back along z from the section's
                    // origin and are flagged invisible at start.
                    obstaclePos.z -= RunnerConfig.SectionLength * 2;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Fairies", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                    obstacleInfo.StartObstaclePos = 0.5f;
                    obstacleInfo.EndObstaclePos = 0.6f;

                    enemyScript = go.GetComponent<Enemy>();
                    enemyScript.enemyType = obstacleInfo.Type;
                    enemyScript.transform.parent = null;
                    enemyScript.InvisibleOnStart = true;
                    enemyScript.SectionNumber = _sectionNumber;
                    SectionEnemies.Add(enemyScript);
                    break;

                case Enumerators.SectionObstacleType.CryingJimmi:
                    // Only the object is spawned and its Line is set. No cell, span or
                    // SectionEnemies entry is recorded, and ClearAll removes these through
                    // CryingJimmiController.DestroyAllJimmis.
                    obstaclePos.x = RunnerConfig.LineWidth * obstacleInfo.Line;
                    obstaclePos.y = 0.001f;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("CryingJimmy", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);
                    go.transform.parent = null;

                    CryingJimmiController crying = go.GetComponent<CryingJimmiController>();
                    crying.Line = obstacleInfo.Line;
                    break;

                case Enumerators.SectionObstacleType.Buried:
                    obstaclePos.x = RunnerConfig.SectionWidth / RunnerConfig.LineCount * obstacleInfo.Line;
                    // The object is sunk slightly below the section's origin height.
                    obstaclePos.y -= 0.005f;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Buried", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    // A buried obstacle marks its own lower cell and each neighbour that exists.
                    // With LineCount 3 and Line -1 that is columns 0 and 1, because column -1 is
                    // skipped.
                    ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2] = obstacleInfo;
                    if (obstacleInfo.Line + RunnerConfig.LineCount / 2 - 1 >= 0)
                    {
                        ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2 - 1] = obstacleInfo;
                    }
                    if (obstacleInfo.Line + RunnerConfig.LineCount / 2 + 1 < RunnerConfig.LineCount)
                    {
                        ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2 + 1] = obstacleInfo;
                    }

                    obstacleInfo.StartObstaclePos = 0.3f;
                    obstacleInfo.EndObstaclePos = 0.7f;
                    break;

                case Enumerators.SectionObstacleType.Slug:

                    // Отодвигаем на соседние секции справа и слева, что бы коллизия не убила игрока
                    if (obstacleInfo.Line < 0)
                    {
                        // The slug is moved a full road width (LineWidth × LineCount) to the side,
                        // so it sits in the neighbouring area rather than on a lane. That side's
                        // near decor slot becomes brushes.
                        obstaclePos.x = -RunnerConfig.LineWidth * RunnerConfig.LineCount;
                        decorArray[1, 0] = Enumerators.SectionDecorType.Brushes;
                    }
                    else
                    {
                        obstaclePos.x = RunnerConfig.LineWidth * RunnerConfig.LineCount;
                        decorArray[2, 0] = Enumerators.SectionDecorType.Brushes;
                    }

                    AdditiveObstacle = obstacleInfo;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Slug", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    obstacleInfo.StartObstaclePos = 0.1f;
                    obstacleInfo.EndObstaclePos = 0.9f;

                    enemyScript = go.GetComponent<Enemy>();
                    enemyScript.enemyType = obstacleInfo.Type;
                    enemyScript.transform.parent = null;

                    SectionEnemies.Add(enemyScript);
                    break;

                // A web sits on its lane at honey-drop height. It is unparented, stored as the
                // additive obstacle and tracked in SectionEnemies, but its enemyType is not set
                // here.
                case Enumerators.SectionObstacleType.Web:
                    obstaclePos.x = RunnerConfig.LineWidth * obstacleInfo.Line;
                    obstaclePos.y += RunnerConfig.HoneyDropsY;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Web", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    go.transform.parent = null;

                    AdditiveObstacle = obstacleInfo;

                    obstacleInfo.StartObstaclePos = 0.35f;
                    obstacleInfo.EndObstaclePos = 0.7f;

                    enemyScript = go.GetComponent<Enemy>();
                    SectionEnemies.Add(enemyScript);
                    break;
                case Enumerators.SectionObstacleType.ThousandEyes:
                    // Columns 0, 1 and 2 are written directly rather than through LineCount, so
                    // this case needs at least three columns.
                    ObstacleInfoArr[0, 0] = ObstacleInfoArr[0, 1] = ObstacleInfoArr[0, 2] = obstacleInfo;

                    obstaclePos.x = RunnerConfig.LineWidth * obstacleInfo.Line;
                    obstaclePos.y += RunnerConfig.HoneyDropsY;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("ThousandEyes", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    go.transform.parent = null;
                    obstacleInfo.StartObstaclePos = 0.25f;
                    obstacleInfo.EndObstaclePos = 0.75f;
                    break;
                case Enumerators.SectionObstacleType.Jaw:
                    obstaclePos.x = RunnerConfig.LineWidth * obstacleInfo.Line;
                    obstaclePos.y += 0.002f;

                    go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Jaw", Enumerators.RunnerPrefabType.Obstacle), _sectionContainer, obstaclePos);

                    obstacleInfo.StartObstaclePos = 0.25f;
                    obstacleInfo.EndObstaclePos = 0.75f;

                    // Jaws mark only their own lower cell, after the span is set.
                    ObstacleInfoArr[0, obstacleInfo.Line + RunnerConfig.LineCount / 2] = obstacleInfo;
                    break;
            }

            // Cases that spawn nothing (finish hole, hole, skipped branches) leave the info's
            // Obstacle reference untouched.
            if (go != null)
            {
                obstacleInfo.Obstacle = go;
            }
        }
    }

    /// <summary>
    /// Builds decor on both sides in two mirrored loops: first row 1 at negative x, then row 2 at
    /// positive x. Each loop runs over the two slots of _sideDecor.
    /// </summary>
    void generateSideDecor()
    {
        for (int i = 0; i < _sideDecor.GetLength(1); i++)
        {
            Vector3 _decorOffset = Vector3.zero;
            // This condition counts a section as swamp: pure Swamp, swamp-to-other transitions
            // while ThemeChangeIndex is 0, and other-to-swamp transitions once it is nonzero.
            // Swamp sections get only one slot, and it is always a tree.
            if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Swamp ||
                (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToForest || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToMushrooms) && RunnerConfig.ThemeChangeIndex == 0 ||
                (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.ForestToSwamp || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToSwamp) && RunnerConfig.ThemeChangeIndex != 0
                )
            {
                if (i > 0)
                {
                    break;
                }
                decorArray[1, i] = Enumerators.SectionDecorType.Tree;
                // A tree next to left roots or branches is placed a little closer in, at -0.016
                // instead of -0.019.
                if (ObstacleInfoArr[0, 0].Type == Enumerators.SectionObstacleType.Roots || ObstacleInfoArr[1, 0].Type == Enumerators.SectionObstacleType.Branches)
                {
                    _decorOffset.x += -0.016f;
                }
                else
                {
                    _decorOffset.x += -0.019f;
                }
            }
            else
            {
                _decorOffset.x += -0.015f;
                // Outside swamp, slot 1 is shifted half a section length along z, so the two decor
                // items on a side do not overlap.
                _decorOffset.z += i > 0 ? RunnerConfig.SectionLength / 2 : 0;
            }

            if (decorArray[1, i] == Enumerators.SectionDecorType.Random)
            {
                // Random.Range(1, 5) returns 1..4, which is cast straight to a decor type, so the
                // enum's numbering decides which types can be picked.
                decorArray[1, i] = (Enumerators.SectionDecorType)Random.Range(1, 5);
            }
            switch (decorArray[1, i])
            {
                case Enumerators.SectionDecorType.AngryFlower:
                case Enumerators.SectionDecorType.Flower:
                    // Flowers sit slightly further out in mushroom sections, using the same
                    // transition rule as the swamp check but for mushroom themes.
                    if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Mushrooms ||
                        (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToForest || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToSwamp) && RunnerConfig.ThemeChangeIndex == 0 ||
                        (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.ForestToMushrooms || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToMushrooms) && RunnerConfig.ThemeChangeIndex != 0
                    )
                    {
                        _decorOffset.x = -0.015f;
                    }
                    else
                    {
                        _decorOffset.x = -0.013f;
                    }
                    _sideDecor[1, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[1, i].ToString(), Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);
                    _sideDecor[1, i].transform.eulerAngles = Vector3.up * Random.Range(180, 240);
                    // After a flower, the slot is turned into Brushes and i is decremented, so the
                    // same slot runs again and may also get brushes. _sideDecor then holds the
                    // brushes, and the flower stays a child of the container.
                    decorArray[1, i] = Enumerators.SectionDecorType.Brushes;
                    i--;
                    break;
                case Enumerators.SectionDecorType.Tree:
                    // Random.Range(1, 3) picks variant 1 or 2, giving keys such as "Tree_01".
                    _sideDecor[1, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[1, i].ToString() + "_0" + Random.Range(1, 3).ToString(),
                        Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);

                    if (ObstacleInfoArr[0, 0].Type == Enumerators.SectionObstacleType.Roots || ObstacleInfoArr[1, 0].Type == Enumerators.SectionObstacleType.Branches)
                    {
                        // Beside left roots or branches, the tree gets a fixed 53-degree yaw and a
                        // mirrored x scale; otherwise its yaw is random in 150..414.
                        _sideDecor[1, i].transform.eulerAngles = new Vector3(0, 53, 0);
                        _sideDecor[1, i].transform.localScale = new Vector3(-_sideDecor[1, i].transform.localScale.x, _sideDecor[1, i].transform.localScale.y, _sideDecor[1, i].transform.localScale.z);
                    }
                    else
                    {
                        _sideDecor[1, i].transform.eulerAngles = Vector3.up * Random.Range(150, 360 + 55);
                    }
                    break;
                case Enumerators.SectionDecorType.Brushes:
                    // Brushes appear only half the time. When they are skipped, _sideDecor keeps
                    // its previous entry for that slot.
                    if (Random.Range(0, 2) == 0)
                        break;

                    _decorOffset.x = -0.011f;
                    _sideDecor[1, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[1, i].ToString() + "_0" + Random.Range(1, 3).ToString(),
                        Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);
                    _sideDecor[1, i].transform.eulerAngles = Vector3.up * Random.Range(0, 360);
                    break;
            }
        }

        for (int i = 0; i < _sideDecor.GetLength(1); i++)
        {
            Vector3 _decorOffset = Vector3.zero;
            if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Swamp ||
                (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToForest || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToMushrooms) && RunnerConfig.ThemeChangeIndex == 0 ||
                (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.ForestToSwamp || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToSwamp) && RunnerConfig.ThemeChangeIndex != 0
                )
            {
                if (i > 0)
                {
                    break;
                }
                decorArray[2, i] = Enumerators.SectionDecorType.Tree;
                // The right side checks column 2 explicitly, and a tree next to roots or branches
                // moves in to 0.014.
                if (ObstacleInfoArr[0, 2].Type == Enumerators.SectionObstacleType.Roots || ObstacleInfoArr[1, 2].Type == Enumerators.SectionObstacleType.Branches)
                {
                    _decorOffset.x += 0.014f;
                }
                else
                {
                    _decorOffset.x += 0.019f;
                }
            }
            else
            {
                _decorOffset.x += 0.015f;
                _decorOffset.z += i > 0 ? RunnerConfig.SectionLength / 2 : 0;
            }

            if (decorArray[2, i] == Enumerators.SectionDecorType.Random)
            {
                decorArray[2, i] = (Enumerators.SectionDecorType)Random.Range(1, 5);
            }
            switch (decorArray[2, i])
            {
                case Enumerators.SectionDecorType.AngryFlower:
                case Enumerators.SectionDecorType.Flower:
                    if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Mushrooms ||
                        (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToForest || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.MushroomsToSwamp) && RunnerConfig.ThemeChangeIndex == 0 ||
                        (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.ForestToMushrooms || RunnerConfig.CurrentTheme == Enumerators.SectionTheme.SwampToMushrooms) && RunnerConfig.ThemeChangeIndex != 0
                    )
                    {
                        _decorOffset.x = 0.015f;
                    }
                    else
                    {
                        _decorOffset.x = 0.013f;
                    }
                    _sideDecor[2, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[2, i].ToString(),
                        Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);
                    // Right-side flowers get a yaw from -60 to -1 degrees, mirroring the left
                    // side's 180..239 range.
                    _sideDecor[2, i].transform.eulerAngles = Vector3.up * Random.Range(-60, 0);
                    decorArray[2, i] = Enumerators.SectionDecorType.Brushes;
                    i--;
                    break;
                case Enumerators.SectionDecorType.Tree:
                    _sideDecor[2, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[2, i].ToString() + "_0" + Random.Range(1, 3).ToString(),
                        Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);

                    if (ObstacleInfoArr[0, 2].Type == Enumerators.SectionObstacleType.Roots || ObstacleInfoArr[1, 2].Type == Enumerators.SectionObstacleType.Branches)
                    {
                        // Beside right roots or branches, the tree gets a fixed 250-degree yaw
                        // without the scale flip used on the left.
                        _sideDecor[2, i].transform.eulerAngles = new Vector3(0, 250, 0);
                    }
                    else
                    {
                        _sideDecor[2, i].transform.eulerAngles = Vector3.up * Random.Range(0, 360);
                    }
                    break;
                case Enumerators.SectionDecorType.Brushes:
                    if (Random.Range(0, 2) == 0)
                        break;

                    _decorOffset.x = 0.011f;
                    _sideDecor[2, i] = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(decorArray[2, i].ToString() + "_0" + Random.Range(1, 3).ToString(),
                        Enumerators.RunnerPrefabType.Decor), _sectionContainer, _decorOffset);
                    _sideDecor[2, i].transform.eulerAngles = Vector3.up * Random.Range(0, 360);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the pure Forest theme gets the firefly effect; transition themes do not.
    /// </summary>
    void generateFireFlies()
    {
        if (RunnerConfig.CurrentTheme == Enumerators.SectionTheme.Forest)
        {
            Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("BlueFireFly", Enumerators.RunnerPrefabType.Other), _sectionContainer, Vector3.zero);
        }
    }

    /// <summary>
    /// Checks the additive slot first, then every cell. Any Type other than None counts.
    /// </summary>
    public bool HasAnyObstacle()
    {
        if (AdditiveObstacle.Type != Enumerators.SectionObstacleType.None)
        {
            return true;
        }
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                if (ObstacleInfoArr[i, j].Type != Enumerators.SectionObstacleType.None)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks only at grid cells, so obstacles held only in AdditiveObstacle are never found here.
    /// </summary>
    public bool HasObstacle(Enumerators.SectionObstacleType _type)
    {
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                if (ObstacleInfoArr[i, j].Type == _type)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Compares only the additive slot's Type, with no grid lookup.
    /// </summary>
    public bool HasAdditiveObstacle(Enumerators.SectionObstacleType _type)
    {
        if (AdditiveObstacle.Type == _type)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Places up to one bonus and a set of honey drops. The cells that may receive them come from
    /// obstacles listed in RunnerConfig.ObstaclesToGenerateBonuses, and upper-row cells produce an
    /// arc over the obstacle.
    /// </summary>
    void generateBonuses() // 1 or 2 bonuses
    {
        // If a bonus type is chosen, the honey type is not queried here, and HoneyDropType keeps
        // whatever value the field already holds.
        BonusType = RunnerRandomizer.Instance.GetBonusType();
        if (BonusType == Enumerators.BonusType.None)
        {
            HoneyDropType = RunnerRandomizer.Instance.GetHoneyDropType();
            if (HoneyDropType == Enumerators.HoneyDropType.None)
            {
                return;
            }
            else
            {
                // The basic HoneyDrop is allowed alongside obstacles. Any other honey type is
                // dropped when the section has any obstacle, additive slot included.
                if (HoneyDropType != Enumerators.HoneyDropType.HoneyDrop && HasAnyObstacle())
                {
                    return;
                }
            }
        }

        List<Vector2> obstacleList = new List<Vector2>();
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                if (CanGenerateOnThisObstacle(ObstacleInfoArr[i, j].Type))
                {
                    // A lower-row cell always qualifies. An upper-row cell qualifies only if the
                    // cell below it does not, and either there is no hole or the randomizer says
                    // the hole can be jumped.
                    if (
                        i != 0 && !CanGenerateOnThisObstacle(ObstacleInfoArr[i - 1, j].Type) && (!HasObstacle(Enumerators.SectionObstacleType.Hole) || RunnerRandomizer.Instance.IsHoleJumpable())
                        || i == 0
                    )
                    {
                        // Stored as (row, column). The row later decides the arc, and the column
                        // decides the x offset.
                        obstacleList.Add(new Vector2(i, j));
                    }
                }
            }
        }

        // No eligible cell means no bonus and no honey, even when types were chosen.
        if (obstacleList.Count == 0)
        {
            return;
        }

        // Two bonuses, two variants
        Vector2 selectedObstacleInfo1 = obstacleList[Random.Range(0, obstacleList.Count)];
        // The two picks are independent, so they can land on the same cell.
        Vector2 selectedObstacleInfo2 = obstacleList[Random.Range(0, obstacleList.Count)];
        // The column becomes a lane offset; with LineCount 3, columns 0, 1 and 2 become -1, 0 and
        // 1.
        selectedObstacleInfo1.y--;
        selectedObstacleInfo2.y--;

        float jumpY = 0;
        // Step - 20% * SectionLength.
        for (float i = 0.1f; i < 1; i += 0.2f)
        {
            Vector3 _bonusOffset = Vector3.zero;
            if (selectedObstacleInfo1.x != 0)
            {
                // Upper-row picks follow a sine arc: at i = 0.5, jumpY is 2.5 and the height is
                // 3.5 × HoneyDropsY; at i = 0.1 it is about 0.77, so the height is about 1.77 ×
                // HoneyDropsY.
                jumpY = Mathf.Sin(Mathf.PI * i) * 2.5f;
            }
            _bonusOffset.y = RunnerConfig.HoneyDropsY + RunnerConfig.HoneyDropsY * jumpY;
            // Shifts the 0..1 step into a z range centred on the section. For example, i = 0.1
            // gives z = -0.4 × SectionLength.
            _bonusOffset.z += i * RunnerConfig.SectionLength - RunnerConfig.SectionLength / 2;
            // The single bonus is placed only on the step where i equals 0.5f.
            if (i == 0.5f && BonusType != Enumerators.BonusType.None)
            {
                // x is SectionLength / 3 times the lane offset, so the centre lane sits at 0.
                _bonusOffset.x = RunnerConfig.SectionLength / 3 * selectedObstacleInfo1.y;
                GameObject bonus = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(BonusType.ToString(), Enumerators.RunnerPrefabType.Bonus), _sectionContainer,
                                                            _bonusOffset);
                bonus.name = BonusType.ToString();
                bonuses.Add(bonus);
            }

            // The honey drop is skipped only where it would share the bonus's spot: same lane,
            // middle step, and a bonus present.
            if (selectedObstacleInfo2.y != selectedObstacleInfo1.y || i != 0.5f || BonusType == Enumerators.BonusType.None)
            {
                if (HoneyDropType != Enumerators.HoneyDropType.None)
                {
                    _bonusOffset = Vector3.zero;
                    jumpY = 0;
                    if (selectedObstacleInfo2.x != 0)
                    {
                        jumpY = Mathf.Sin(Mathf.PI * i) * 2.5f;
                    }
                    _bonusOffset.y = RunnerConfig.HoneyDropsY + RunnerConfig.HoneyDropsY * jumpY;
                    _bonusOffset.z += i * RunnerConfig.SectionLength - RunnerConfig.SectionLength / 2;
                    // Honey types other than HoneyDrop get a single pickup on the middle step.
                    // HoneyDrop places one drop on every step that is not skipped.
                    if (HoneyDropType != Enumerators.HoneyDropType.HoneyDrop && i == 0.5f)
                    {
                        _bonusOffset.x = RunnerConfig.SectionLength / 3 * selectedObstacleInfo2.y;
                        GameObject honeyDrop = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType(HoneyDropType.ToString(), Enumerators.RunnerPrefabType.Bonus), _sectionContainer,
                                                                _bonusOffset);
                        honeyDrop.name = HoneyDropType.ToString();
                        bonuses.Add(honeyDrop);
                    }
                    else if (HoneyDropType == Enumerators.HoneyDropType.HoneyDrop)
                    {
                        _bonusOffset.x = RunnerConfig.SectionLength / 3 * selectedObstacleInfo2.y;
                        GameObject honeyDrop = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("HoneyDrop", Enumerators.RunnerPrefabType.Bonus), _sectionContainer,
                                                        _bonusOffset);
                        honeyDrop.name = HoneyDropType.ToString();
                        // Each drop gets a different yaw: i = 0.1 gives 600 degrees, 0.5 gives
                        // 360, and 0.9 gives about 257.
                        honeyDrop.transform.eulerAngles = new Vector3(0, 360 / (i + 0.5f), 0);
                        bonuses.Add(honeyDrop);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lays five honey drops in one lane at a fixed height of 0.004. The lane is shared across
    /// sections through the static _lastHoneyLine and changes only on sections whose number is
    /// divisible by 3.
    /// </summary>
    void generateBonusesOnCandleCondition()
    {
        if (_sectionNumber % 3 == 0)
        {
            // On the first change a random lane from -1..1 is picked, and it is then advanced by
            // the switch below on the same call.
            _lastHoneyLine = _lastHoneyLine == -2 ? Random.Range(-1, 2) : _lastHoneyLine;
            switch (_lastHoneyLine)
            {
                case -1:
                    // The side lanes always move to the centre, and the centre moves to a random
                    // side. Random.Range(1, 101) < 50 gives -1 for values 1..49 and 1 otherwise.
                    _lastHoneyLine = 0;
                    break;
                case 0:
                    _lastHoneyLine = Random.Range(1, 101) < 50 ? -1 : 1;
                    break;
                case 1:
                    _lastHoneyLine = 0;
                    break;
            }
        }

        // Step - 20% * SectionLength.
        for (float i = 0.1f; i < 1; i += 0.2f)
        {            
            Vector3 _bonusOffset = Vector3.zero;           
            _bonusOffset.y = 0.004f;

            _bonusOffset.z += i * RunnerConfig.SectionLength - RunnerConfig.SectionLength / 2;

            // Uses the same SectionLength / 3 lane spacing as generateBonuses, so these drops line
            // up with normal honey lanes.
            _bonusOffset.x = RunnerConfig.SectionLength / 3 * _lastHoneyLine;
            GameObject honeyDrop = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("HoneyDrop", Enumerators.RunnerPrefabType.Bonus), _sectionContainer,
                                            _bonusOffset);
            honeyDrop.name = "HoneyDrop";
            honeyDrop.transform.eulerAngles = new Vector3(0, 360 / (i + 0.5f), 0);
            bonuses.Add(honeyDrop);           
        }
    }

    /// <summary>
    /// Linear membership test against the configured list of obstacle types that allow pickups.
    /// </summary>
    bool CanGenerateOnThisObstacle(Enumerators.SectionObstacleType _type)
    {
        foreach (Enumerators.SectionObstacleType item in RunnerConfig.ObstaclesToGenerateBonuses)
        {
            if (_type == item)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts only enemies tracked in SectionEnemies; crying obstacles and other unlisted spawns
    /// are not included.
    /// </summary>
    public bool HasEnemy()
    {
        return SectionEnemies.Count > 0;
    }

    /// <summary>
    /// Clears the bonus list and the types, then destroys the container along with its children.
    /// Unlike ClearAll, it leaves SectionEnemies untouched and sets AdditiveObstacle to null.
    /// </summary>
    public void Destroy()
    {
        bonuses.Clear();
        HoneyDropType = Enumerators.HoneyDropType.None;
        BonusType = Enumerators.BonusType.None;
        AdditiveObstacle = null;

        GameObject.Destroy(_sectionContainer);
    }
}
