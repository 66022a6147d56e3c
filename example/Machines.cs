// The robot enemies (level 3) and the drone enemies (level 4).
using UnityEngine;

public static class Machines
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
    }
}
