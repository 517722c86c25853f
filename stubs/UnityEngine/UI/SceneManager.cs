// Stand-in for the Unity engine: UnityEngine.SceneManagement (the game only names the namespace; the start builds the one scene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
