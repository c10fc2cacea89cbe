// Stand-in for UnityEngine.SceneManagement (the Unity engine, a host program): scenes are named builders
// registered by the host (Engine.RegisterScene); loads complete at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int nextHandle;
        public readonly int handle = ++nextHandle;
        public string name;
        public int buildIndex;
        public bool loaded = true;
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        internal bool isLoaded => data != null && data.loaded;
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public static class SceneManager
    {
        public static Scene GetSceneByName(string name) => new Scene(Engine.scenes.Find(s => s.name == name));
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("SetActiveScene: the scene is not loaded"); return false; }
            Engine.active = scene.data;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);
        /// <summary>
        /// An index outside the list of builders is not rejected here; the load is queued under the
        /// name "#" followed by the index, and an operation is still returned, whereas Unity logs
        /// an error for a build index it does not have.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < Engine.builders.Count ? Engine.builders[sceneBuildIndex].name : "#" + sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.pendingLoads.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || Engine.scenes.Count < 2)
            {
                Debug.LogError("UnloadSceneAsync: scene '" + scene.name + "' is not loaded or is the only loaded scene");
                return null;
            }
            var op = new AsyncOperation();
            Engine.Unload(scene.data, op);
            return op;
        }
    }
}
