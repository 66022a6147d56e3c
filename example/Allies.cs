// The player's allies in every fight level: the soldier and robot mercenaries with their mission points,
// and the bomber and missiles of the air support.
using UnityEngine;

public static class Allies
{
    public static void Build(int level, SceneManager manager, Transform scene)
    {
    }
}
