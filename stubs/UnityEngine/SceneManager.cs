// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registered (StandIn.RegisterScene); a load
// happens at the end of the frame, destroying what is not kept (Single) or adding to it (Additive).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public partial class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = StandIn.s_activeScene };
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => StandIn.QueueLoad(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => StandIn.QueueLoad(sceneName, mode);
    }
}
