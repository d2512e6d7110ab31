// Small helpers the scene builders share: blank placeholder objects, serialized fields set by reflection
// (the loader's part in Unity), buttons, labels and prefab assets.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Make
{
    /// <summary>A new GameObject, under <paramref name="parent"/> at the local position, scale 1.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>A new GameObject holding a component T.</summary>
    public static T Add<T>(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) where T : Component
    {
        return Obj(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>Sets a field (private ones too, declared on the type or a base type).</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>The object name standing for a serialized field: `_buttonReborn` -> `ButtonReborn`.</summary>
    public static string NameOf(string field)
    {
        string s = field.TrimStart('_');
        return s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
    }

    /// <summary>A child object named after the field, holding T, assigned to the owner's field.</summary>
    public static T Field<T>(Component owner, string field, Transform parent = null, Vector3 localPosition = default(Vector3)) where T : Component
    {
        T c = Add<T>(NameOf(field), parent ?? owner.transform, localPosition);
        Set(owner, field, c);
        return c;
    }

    /// <summary>A UILabel object (empty text unless given).</summary>
    public static UILabel Label(string name, Transform parent, string text = null, Vector3 localPosition = default(Vector3))
    {
        UILabel l = Add<UILabel>(name, parent, localPosition);
        if (text != null)
            l.text = text;
        return l;
    }

    /// <summary>A button: ButtonCallback and an enabled BoxCollider; optional `label` (child `NameLabel`) and `sprite`.</summary>
    public static ButtonCallback Button(string name, Transform parent, Vector3 localPosition = default(Vector3), bool label = false, bool sprite = false)
    {
        GameObject go = Obj(name, parent, localPosition);
        ButtonCallback b = go.AddComponent<ButtonCallback>();
        go.AddComponent<BoxCollider>();
        if (sprite)
            b.sprite = go.AddComponent<UISprite>();
        if (label)
            b.label = Label(name + "Label", go.transform);
        return b;
    }

    /// <summary>A button standing for a serialized field of the owner.</summary>
    public static ButtonCallback FieldButton(Component owner, string field, Vector3 localPosition = default(Vector3), bool label = false, bool sprite = false)
    {
        ButtonCallback b = Button(NameOf(field), owner.transform, localPosition, label, sprite);
        Set(owner, field, b);
        return b;
    }

    /// <summary>Several labels standing for serialized fields of the owner.</summary>
    public static void FieldLabels(Component owner, params string[] fields)
    {
        foreach (string f in fields)
            Field<UILabel>(owner, f);
    }

    /// <summary>Turns built hierarchies into prefab assets (call inside a scene builder).</summary>
    public static List<GameObject> Prefabs(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
            Engine.MakeAsset(root);
        return new List<GameObject>(roots);
    }

    public static GameObject Prefab(GameObject root)
    {
        Engine.MakeAsset(root);
        return root;
    }

    /// <summary>Plain named prefabs (no components).</summary>
    public static List<GameObject> Plain(params string[] names)
    {
        var list = new List<GameObject>();
        foreach (string n in names)
            list.Add(Prefab(Obj(n)));
        return list;
    }

    /// <summary>An Animation component holding the named clips.</summary>
    public static Animation Anim(GameObject go, params string[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        foreach (string c in clips)
            a[c].speed = 1f;
        return a;
    }

    /// <summary>A Renderer with one material (what the fireball burn swaps).</summary>
    public static Renderer WithRenderer(GameObject go)
    {
        Renderer r = go.AddComponent<Renderer>();
        r.material = new Material();
        return r;
    }

    /// <summary>A MeshFilter with a small mesh and a Renderer: what a fireball can burn.</summary>
    public static GameObject Burnable(GameObject go)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0.01f, 0, 0), new Vector3(0, 0.01f, 0) };
        go.AddComponent<MeshFilter>().mesh = mesh;
        WithRenderer(go);
        return go;
    }
}
