/*
 * Offers a list of scene objects through a static instance; the last holder to run Awake becomes
 * Instance, and GetObject returns the first listed object with the name, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneResourcesHolder : MonoBehaviour {
    [SerializeField]
    private List<GameObject> _objects;

    static SceneResourcesHolder _instance = null;
    public static SceneResourcesHolder Instance {
        get { 
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    public GameObject GetObject (string name) {
        for (int i = 0; i < _objects.Count; i++) {
            if (_objects[i].name == name) {
                return _objects[i];
            }
        }
        return null;
    }
}
