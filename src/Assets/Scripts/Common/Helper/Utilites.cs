/*
 * Static helpers that copy prefabs, cast with a fallback and load a Resources folder into a list.
 * Both parented CreateObject overloads end in the first, which places the copy in the parent's
 * space; the position-only overload sets a world position and no parent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utilites
{
    #region PUBLIC_METHODS

    /// <summary>
    /// Creates a copy of the prefab under the parent; a zero scale keeps the prefab's own
    /// </summary>
    public static GameObject CreateObject(GameObject prefab, Vector3 localPosition, Transform parent, Vector3 scale = default(Vector3))
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        // A zero vector means no scale was given, as with the default argument, so a scale of
        // exactly zero can't be set this way.
        go.transform.localScale = scale == Vector3.zero ? prefab.transform.localScale : scale;
        return go;
    }

    public static GameObject CreateObject(GameObject prefab, GameObject parent, Vector3 localPosition)
    {
        return CreateObject(prefab, localPosition, parent.transform);
    }

    public static GameObject CreateObject(GameObject prefab, Vector3 position)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.position = position;
        return go;
    }

    public static T CastType<T>(object value, T fallback)
    {
        // A null value is never T here, so null gives the fallback.
        return value is T ? (T)value : fallback;
    }

    public static void LoadResourcesToList<T>(string path, out List<T> list) where T : Object
    {
        list = new List<T>(Resources.LoadAll<T>(path));
    }

    #endregion
}
