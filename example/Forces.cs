// The fight levels' other forces: mercenaries and air support (Allies), robots and drones (Machines),
// bosses, the camera-follow point and medics.
using UnityEngine;

public static class Forces
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
        Allies.Build(level, manager, scene);
        Machines.Build(level, manager, scene);
    }
}
