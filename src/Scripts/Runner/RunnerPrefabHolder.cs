/*
 * Keeps inspector-assigned lists of runner prefabs, materials and textures, and returns entries
 * from them by exact name or by list index. Other code reaches it through the static Instance,
 * which Awake sets. Tutorial prefabs are loaded from the Tutorials resources folder only while the
 * player's tutorial is not completed. Object lookups pick a list by prefab type, try a
 * theme-prefixed name first and then fall back to the plain name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunnerPrefabHolder : MonoBehaviour {
    [SerializeField]
    List<GameObject> _popups;

    [SerializeField]
    List<GameObject> _decorations;

    [SerializeField]
    List<GameObject> _sideGroundTiles;

    [SerializeField]
    List<GameObject> _groundTiles;

    [SerializeField]
    List<GameObject> _bonuses;

    [SerializeField]
    List<GameObject> _obstacles;

    [SerializeField]
    List<GameObject> _effects;

    [SerializeField]
    List<GameObject> _other;

    [SerializeField]
    List<Material> _materials;

    [SerializeField]
    List<Texture> _textures;

    [SerializeField]
    List<GameObject> _tutorialSteps;

    /// <summary>
    /// Null until some holder's Awake runs; a later Awake replaces it.
    /// </summary>
    static RunnerPrefabHolder _instance = null;
    public static RunnerPrefabHolder Instance {
        get { 
            return _instance;
        }
    }

    #region Initialize
    void Awake() {
        _instance = this;

        if (!MainApp.DataManager.PlayerStats.TutorialCompleted) {
            Utilites.LoadResourcesToList<GameObject>("Tutorials", out _tutorialSteps);
        }
    }

    #endregion

    #region Popups
    /// <summary>
    /// Matches the GameObject name against the enum value's name. Null entries are logged and
    /// skipped, and null is returned when nothing matches.
    /// </summary>
    public GameObject GetPopupPrefab (Enumerators.PopupType popupType) {
        foreach (GameObject popup in _popups) {
            if (popup == null) {
                Debug.LogError("Put your goddamn Popup to PrefabHolder! You asked for " + popupType.ToString());
                continue;
            }

            if (popup.name == popupType.ToString()) {
                return popup;
            }
        }
        return null;
    }
    #endregion

    #region Game Object
    /// <summary>
    /// Passing -1 as the index sends GetObject down the name-matching path.
    /// </summary>
    public GameObject GetObjectByType (string objectName, Enumerators.RunnerPrefabType itemType) {
        return GetObject(-1, objectName, itemType);
    }

    /// <summary>
    /// Returns the list element directly, so an index outside the chosen list throws.
    /// </summary>
    public GameObject GetObjectByType (int index, Enumerators.RunnerPrefabType itemType) {
        return GetObject(index, string.Empty, itemType);
    }

    GameObject GetObject (int index, string objectName, Enumerators.RunnerPrefabType itemType) {

        List<GameObject> tmpList;

        // Types with no case of their own fall back to the ground tile list.
        switch (itemType) {
            case Enumerators.RunnerPrefabType.GroundTile:
                tmpList = _groundTiles;
                break;
            case Enumerators.RunnerPrefabType.SideGroundTile:
                tmpList = _sideGroundTiles;
                break;
            case Enumerators.RunnerPrefabType.Decor:
                tmpList = _decorations;
                break;
            case Enumerators.RunnerPrefabType.Obstacle:
                tmpList = _obstacles;
                break;
            case Enumerators.RunnerPrefabType.Bonus:
                tmpList = _bonuses;
                break;
            case Enumerators.RunnerPrefabType.Effect:
                tmpList = _effects;
                break;
            case Enumerators.RunnerPrefabType.Other:
                tmpList = _other;
                break;
            default:
                tmpList = _groundTiles;
                break;
        }

        if (index > -1) {
            return tmpList[index];
        }

        string requestedName = objectName;
        //changing floor theme
        if (RunnerConfig.ThemeChangeIndex > -2) {
            if (objectName.Contains("back_plane")) {
                requestedName = RunnerConfig.CurrentTheme.ToString() + requestedName;
            } else if (objectName.Contains("tile_road")) {
                requestedName = RunnerConfig.CurrentTheme.ToString() + "tile_road_0" + (RunnerConfig.ThemeChangeIndex + 1);
            } else if (objectName.Contains("tile_ground")) {
                requestedName = RunnerConfig.CurrentTheme.ToString() + requestedName.Substring(0, requestedName.Length - 1) + RunnerConfig.ThemeChangeIndex;
            } else {
                if (RunnerConfig.ThemeChangeIndex == 0) {
                    requestedName = RunnerConfig.PreviousTheme.ToString() + requestedName;
                } else {
                    requestedName = RunnerConfig.NextTheme.ToString() + requestedName;
                }
            }

            foreach (GameObject go in tmpList) {
                if (go.name == requestedName) {
                    return go;
                }
            }
        } else {
            // At -2 or below, only the current theme prefix is tried.
            string requestPrivateName = objectName;
            requestPrivateName = RunnerConfig.CurrentTheme.ToString() + requestPrivateName;

            foreach (GameObject go in tmpList) {
                if (go.name == requestPrivateName) {
                    return go;
                }
            }
        }


        // Runs when no themed match was found, so unthemed prefabs are still returned under their
        // plain names. Null means no entry matched in either pass.
        foreach (GameObject go in tmpList) {
            if (go.name == objectName) {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan with exact name comparison; the first match wins and a missing name gives null.
    /// </summary>
    public Material GetMaterial(string name) {
        for (int i = 0; i < _materials.Count; i++) {
            if (_materials[i].name == name) {
                return _materials[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Works like GetMaterial but scans the texture list.
    /// </summary>
    public Texture GetTexture (string name) {
        for (int i = 0; i < _textures.Count; i++) {
            if (_textures[i].name == name) {
                return _textures[i];
            }
        }
        return null;
    }
    #endregion

    #region Tutorial
    public GameObject GetTutorialPrefab (string name) {
        // Guards against a list that is still null, so the method returns null instead of
        // throwing.
        if (_tutorialSteps == null) {
            return null;
        }

        for (int i = 0; i < _tutorialSteps.Count; i++) {
            if (_tutorialSteps[i].name == name) {
                return _tutorialSteps[i];
            }
        }
        return null;
    }
    #endregion
}
