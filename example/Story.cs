// The tutorial level and the cut-scene openings.
using UnityEngine;

public static class Story
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
    }
}
