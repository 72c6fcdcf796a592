// Stand-in for Unity's scene loading: LoadScene only logs the scene asked for.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string _sceneName)
    {
        Debug.Log("load scene " + _sceneName);
    }
}
