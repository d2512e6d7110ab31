/*
 * Runs the runner's visual effects: burning obstacle hierarchies, short pickup effects around the
 * player and lasting buff visuals. One instance is added to the main app's object by Init and
 * reached through Instance. Start builds the buff dictionary and finds the player, so the buff
 * methods depend on Start having run. Burning walks a transform tree, overlays a world-scaled copy
 * of each mesh and swaps in the fired material. The wings visual is kept in a dictionary keyed by
 * bonus type, while the candle buff only toggles a scene object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunnerEffectManager : MonoBehaviour
{
    private static RunnerEffectManager _instance;

    private Dictionary<Enumerators.BonusType, Transform> _buffsOnPlayer;
    private Transform _playerTransform;

    public static RunnerEffectManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Init must be called before Instance returns anything other than null.
    /// </summary>
    public static void Init()
    {
        _instance = MainApp.Instance.gameObject.AddComponent<RunnerEffectManager>();
    }

    /// <summary>
    /// Unity's Destroy removes the component at the end of the current frame, not at once.
    /// </summary>
    public static void DeInit()
    {
        Destroy(_instance);
    }

    void Start()
    {
        _buffsOnPlayer = new Dictionary<Enumerators.BonusType, Transform>();
        // The player object is looked up by the name "RunnerPlayer" and cached for the wings
        // effect.
        _playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
    }

    public void BurnObject(Transform target)
    {
        burnRecursive(target);
    }

    /// <summary>
    /// Children are burned before this node's overlay is added, so the new overlay child is never
    /// itself visited. A null target returns at once.
    /// </summary>
    private void burnRecursive(Transform target)
    {
        if (target == null)
        {
            return;
        }

        ObstacleEnemyAction obstacleEnemyAction = target.GetComponent<ObstacleEnemyAction>();
        if (obstacleEnemyAction != null)
        {
            obstacleEnemyAction.Burn();
        }

        if (target.childCount > 0)
        {
            for (int i = 0; i < target.childCount; i++)
            {
                burnRecursive(target.GetChild(i));
            }
        }

        Mesh stoneMesh = null;
        MeshFilter meshFilter = target.GetComponent<MeshFilter>();
        // A MeshFilter supplies its mesh directly, and a SkinnedMeshRenderer is baked into a
        // temporary mesh in its current pose. With neither, the node gets no overlay and keeps its
        // materials.
        if (meshFilter == null)
        {
            SkinnedMeshRenderer skinnedRenderer = target.GetComponent<SkinnedMeshRenderer>();
            if (skinnedRenderer != null)
            {
                stoneMesh = new Mesh();
                skinnedRenderer.BakeMesh(stoneMesh);
            }
            else
            {
                stoneMesh = null;
            }
        }
        else
        {
            stoneMesh = meshFilter.mesh;
        }

        if (stoneMesh == null)
        {
            return;
        }

        Mesh stonesMesh = Instantiate(stoneMesh) as Mesh;
        // Only the baked temporary mesh is destroyed, after it has been copied; the MeshFilter's
        // mesh stays with its filter.
        if (meshFilter == null)
        {
            Destroy(stoneMesh);
        }
        // World scale is multiplied into each vertex per axis, so a vertex (1, 2, 1) with scale
        // (2, 1, 3) becomes (2, 2, 3).
        Vector3 scale = target.lossyScale;
        Vector3[] v = stonesMesh.vertices.Clone() as Vector3[];
        for (int z = 0; z < v.Length; z++)
        {
            v[z].x *= scale.x;
            v[z].y *= scale.y;
            v[z].z *= scale.z;
        }
        stonesMesh.vertices = v;
        // DontSave keeps this runtime mesh out of the saved scene.
        stonesMesh.hideFlags = HideFlags.DontSave;

        // The MeshBurn effect prefab is created against the target's object, then given zero local
        // rotation and the scaled mesh copy.
        GameObject stone = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("MeshBurn", Enumerators.RunnerPrefabType.Effect),
                                                 target.gameObject,
                                                 Vector3.zero);

        stone.transform.localEulerAngles = Vector3.zero;
        stone.GetComponent<MeshFilter>().mesh = stonesMesh;

        Renderer renderer1 = target.GetComponent<Renderer>();


        if (renderer1 != null)
        {
            Material mat = Resources.Load("FiredMaterial") as Material;

            // Every material slot is replaced by the FiredMaterial resource, and the slot count
            // stays equal to the renderer's.
            Material[] matAr = renderer1.materials.Clone() as Material[];

            for (int i = 0; i < renderer1.materials.Length; i++)
            {
                matAr[i] = mat;
            }            

            renderer1.materials = matAr;
        }
    }

    public void BonusCatch(Enumerators.BonusType bonusType, Transform player)
    {
        GameObject effect1 = null;        
        float effectTime = 1f;

        // The generic catch effect is spawned for every bonus type, offset upward by HoneyDropsY.
        GameObject effect2 = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("BonusCatch", Enumerators.RunnerPrefabType.Effect),
                                                      player.gameObject,
                                                      new Vector3(0f, RunnerConfig.HoneyDropsY, 0.005f));
        effect2.transform.localEulerAngles = Vector3.zero;

        // Only the magnet case creates a second effect. Only that effect is scheduled for removal,
        // after effectTime, which is 2 seconds for the magnet.
        switch (bonusType)
        {
            case Enumerators.BonusType.FireRune:
                break;

            case Enumerators.BonusType.MagnetRune:                
                effect1 = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("MagnetCatch", Enumerators.RunnerPrefabType.Effect),
                                                               player.gameObject,
                                                               new Vector3(0f, RunnerConfig.HoneyDropsY, 0.005f));
                effectTime = 2f;

                break;

            default:
                break;
        }

        if (effect1 != null)
        {
            StartCoroutine(bonusCatchRoutine(effectTime, effect1));
        }
    }

    /// <summary>
    /// Waits the given seconds, then destroys the passed object.
    /// </summary>
    private IEnumerator bonusCatchRoutine(float effectTime, GameObject GameObject)
    {
        yield return new WaitForSeconds(effectTime);
        Destroy(GameObject);
    }

    public void AddBuffEffect(Enumerators.BonusType bonusType)
    {
        switch (bonusType)
        {
            case Enumerators.BonusType.HoneyPotRune:
                
                break;

            case Enumerators.BonusType.MagnetRune:
                break;

            case Enumerators.BonusType.CandleRune:
                SceneResourcesHolder.Instance.GetObject("Candle Light").SetActive(true);
                break;


            case Enumerators.BonusType.CloudRune:
                break;

            case Enumerators.BonusType.WingsRune:
                // The guard keeps one wings object per buff, so a repeated add is ignored.
                if (_buffsOnPlayer.ContainsKey(bonusType))
                {
                    break;
                }

                GameObject go = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("WingsEffect", Enumerators.RunnerPrefabType.Effect), _playerTransform.gameObject, Vector3.zero);
                // The object is registered so RemoveBuffEffect and RemoveAllBuffEffects can
                // destroy it later.
                _buffsOnPlayer.Add(bonusType, go.transform);
                break;
            default:
                break;
        }
    }

    public void RemoveBuffEffect(Enumerators.BonusType bonusType)
    {
        switch (bonusType)
        {
            case Enumerators.BonusType.HoneyPotRune:
                
                break;

            case Enumerators.BonusType.MagnetRune:
                break;
            case Enumerators.BonusType.CandleRune:
                // The candle light is toggled back off and is not tracked in the dictionary.
                SceneResourcesHolder.Instance.GetObject("Candle Light").SetActive(false);
                break;

            case Enumerators.BonusType.CloudRune:
                break;

            case Enumerators.BonusType.WingsRune:
                if (_buffsOnPlayer.ContainsKey(bonusType))
                {
                    Transform buffTransform = _buffsOnPlayer[bonusType];
                    // The entry is removed before the object is destroyed, so a later add creates
                    // a fresh wings object.
                    _buffsOnPlayer.Remove(bonusType);

                    if (buffTransform.gameObject != null)
                    {
                        Destroy(buffTransform.gameObject);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every tracked buff object is destroyed, then the dictionary is cleared so later adds start
    /// over. Scene toggles such as the candle light stay as they are.
    /// </summary>
    public void RemoveAllBuffEffects()
    {
        foreach (KeyValuePair<Enumerators.BonusType, Transform> pair in _buffsOnPlayer)
        {
            Destroy(pair.Value.gameObject);
        }
        _buffsOnPlayer.Clear();
    }
}
