// The one place where the example registers what Unity would load from the project's files: a builder for each
// scene src/ loads and the prefabs and assets it loads by path.
using UnityEngine;

public static class Registry
{
    public const string LaunchScene = "ApplicationScene";

    public static void RegisterAll()
    {
        UiAssets.Register();
        GamePrefabs.Register();
        GameScenes.Register();
        MenuScenes.Register();
    }

    // Loads the launch scene (holding ApplicationScene and the kept objects), as Unity loads the first scene.
    public static void Start()
    {
        StandIn.LoadFirstScene(LaunchScene);
    }
}
