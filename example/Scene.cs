// The host's scene building: objects made asleep under new roots, then woken together as a loaded scene is.
using System;
using System.Collections.Generic;
using System.Reflection;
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

    // A prefab: kept out of the scene, it only wakes in its copies.
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        Engine.Prefab(go);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // Sets each named field of c to a new blank child of the field's type: "name:N" an array of N,
    // "-name" made hidden.
    public static void Fill(Component c, string fields)
    {
        foreach (string spec in fields.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = spec.TrimStart('-').Split(':');
            FieldInfo field = c.GetType().GetField(parts[0]);
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            Func<string, object> make = n =>
            {
                GameObject go = type == typeof(GameObject) || type == typeof(Transform) ? Make(n, c.transform) : Make(n, c.transform, type);
                if (spec.StartsWith("-")) go.SetActive(false);
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            };
            if (!field.FieldType.IsArray)
            {
                field.SetValue(c, make(parts[0]));
                continue;
            }
            Array items = Array.CreateInstance(type, int.Parse(parts[1]));
            for (int i = 0; i < items.Length; i++) items.SetValue(make(parts[0] + i), i);
            field.SetValue(c, items);
        }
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

    // A root of the level being built, found by name while it is still asleep.
    public static GameObject Root(string name)
    {
        return s_roots.Find(root => root.name == name);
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
