// The host's scene building: objects made asleep under new roots, then woken together as a loaded scene is.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
    static List<GameObject> s_roots = new List<GameObject>();

    // Makes an object under parent (or a new root, asleep until Wake) with its components.
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            s_roots.Add(go);
        }
        else
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    public static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static T[] Many<T>(string name, Transform parent, int count, Func<string, Transform, T> make)
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++) items[i] = make(name + i, parent);
        return items;
    }

    public static void Wake()
    {
        foreach (GameObject root in s_roots) root.SetActive(true);
        s_roots.Clear();
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
