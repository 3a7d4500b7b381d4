// What Resources.Load returns, and the prefabs that the splash scene's Essentials keeps alive.
// Each is built outside the scene, as a prefab asset is.
using UnityEngine;

public static class Prefabs
{
    public static Object Build(string path)
    {
        switch (path)
        {
            default:
                return null;
        }
    }

    /// <summary>The persistent objects that Essentials clones once and keeps across loads.</summary>
    public static GameObject[] Persistent()
    {
        return new[]
        {
            Engine.BuildPrefab(() => Scenes.Obj("GameData").AddComponent<GameData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("LevelData").AddComponent<LevelData>().gameObject),
        };
    }
}
