// Part of the stand-in for the Unity engine (see UnityEngine.cs): scene loading.
namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single
}

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
    {
        Host.sceneToLoad = sceneBuildIndex;
    }
}
