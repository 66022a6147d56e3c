// The fight levels' other forces: mercenaries, robots, drones, bosses, medics and air support.
using UnityEngine;

public static class Forces
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
    }
}
