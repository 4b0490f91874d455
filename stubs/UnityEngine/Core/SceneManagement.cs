// Stand-in for UnityEngine.SceneManagement (Unity engine): the build list registered by the host
// (EngineHost.RegisterScene); loads happen at the end of the frame that asked for them.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Names resolve to build indices; a registered index is queued with Engine, not loaded at
    /// once, while an unregistered one logs an error and async loads return null.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());

        public static void LoadScene(string sceneName) => LoadScene(Engine.SceneIndex(sceneName), sceneName);

        private static void LoadScene(int index, string label)
        {
            if (Check(index, label)) Engine.RequestLoad(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadAsync(sceneBuildIndex, sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadAsync(Engine.SceneIndex(sceneName), sceneName);

        private static AsyncOperation LoadAsync(int index, string label)
        {
            if (!Check(index, label)) return null;
            var op = new AsyncOperation();
            Engine.RequestLoadAsync(op, index);
            return op;
        }

        private static bool Check(int index, string label)
        {
            if (Engine.scenes.ContainsKey(index)) return true;
            Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
    }
}
