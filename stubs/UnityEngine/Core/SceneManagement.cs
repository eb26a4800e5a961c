// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): engine scenes are not written,
// so loading one gives an empty loaded scene (or the objects of Resources/Scenes/<name>.json where that file is
// written), completing over a couple of frames as an AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public enum UnloadSceneOptions
    {
        None = 0,
        UnloadAllEmbeddedSceneObjects = 1
    }

    public struct Scene
    {
        internal readonly SceneManager.SceneData m_Data;

        internal Scene(SceneManager.SceneData data) { m_Data = data; }

        public int handle { get { return m_Data == null ? 0 : m_Data.Handle; } }
        public string name { get { return m_Data == null ? null : m_Data.Name; } }
        public string path { get { return m_Data == null ? null : m_Data.Path; } }
        public int buildIndex { get { return m_Data == null ? -1 : m_Data.BuildIndex; } }
        public bool isLoaded { get { return m_Data != null && m_Data.Loaded; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid() { return m_Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            var d = m_Data;
            if (d == null) return new GameObject[0];
            return EngineLoop.LiveObjects().Where(g => g.transform.m_Parent == null && g.m_Scene == d).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Data == m_Data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal class SceneData
        {
            public int Handle;
            public string Name;
            public string Path;
            public int BuildIndex = -1;
            public bool Loaded;
        }

        private static int s_NextHandle;
        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static SceneData s_Active;
        private static SceneData s_DontDestroy;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        // The scene the program starts in (the host builds its objects there).
        public static string StartSceneName = "Main";

        static SceneManager() { ResetScenes(); }

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_Active = NewScene(StartSceneName, 0);
            s_Active.Loaded = true;
            s_DontDestroy = new SceneData { Handle = ++s_NextHandle, Name = "DontDestroyOnLoad", Loaded = true };
        }

        private static SceneData NewScene(string name, int buildIndex)
        {
            // The path is made up from the name under Assets/Scenes, not read from a real scene
            // asset as in Unity.
            var d = new SceneData { Handle = ++s_NextHandle, Name = name, Path = "Assets/Scenes/" + name + ".unity", BuildIndex = buildIndex };
            s_Scenes.Add(d);
            return d;
        }

        internal static SceneData ActiveSceneData { get { return s_Active; } }

        internal static SceneData DontDestroyOnLoadScene { get { return s_DontDestroy; } }

        public static int sceneCount { get { return s_Scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.m_Data == null || !scene.m_Data.Loaded) return false;
            var old = s_Active;
            s_Active = scene.m_Data;
            var h = activeSceneChanged;
            if (h != null && old != s_Active) h(new Scene(old), scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(s_Scenes[index]); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_Scenes.FirstOrDefault(s => s.Name == name || s.Path == name));
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene(s_Scenes.FirstOrDefault(s => s.BuildIndex == buildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// Loading by name stores build index -1 on the new scene, unlike Unity, which gives the
        /// scene's build-settings index.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Load(sceneName, -1, mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            // A build index here only yields a scene named "Scene" followed by the number, not the
            // name that Unity reads from the build settings.
            return Load("Scene" + sceneBuildIndex, sceneBuildIndex, mode);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Unity completes a synchronous load in the next frame too.
            Load(sceneName, -1, mode);
        }

        /// <summary>
        /// Any name loads in this stub, and an unknown scene gives an empty loaded scene, unlike
        /// Unity, which logs an error and loads nothing for a scene not in the build settings.
        /// </summary>
        private static AsyncOperation Load(string name, int buildIndex, LoadSceneMode mode)
        {
            var path = name.Contains("/") ? name : null;
            if (path != null) name = System.IO.Path.GetFileNameWithoutExtension(name);
            return new FrameOperation(2, () =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var s in s_Scenes.ToArray()) Unload(s);
                }
                var d = NewScene(name, buildIndex);
                if (path != null) d.Path = path;
                d.Loaded = true;
                // The scene's objects, where written: Resources/Scenes/<name>.json, a prefab built into the scene.
                var content = Resources.Load<GameObject>("Scenes/" + name);
                if (content != null) ((GameObject)Object.Instantiate(content)).MoveToScene(d);
                if (mode == LoadSceneMode.Single) SetActiveScene(new Scene(d));
                var h = sceneLoaded;
                if (h != null) h(new Scene(d), mode);
            });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scene.m_Data;
            if (d == null || !d.Loaded || s_Scenes.Count(s => s.Loaded) <= 1) return null;
            return new FrameOperation(2, () => Unload(d));
        }

        private static void Unload(SceneData d)
        {
            if (!d.Loaded) return;
            foreach (var root in new Scene(d).GetRootGameObjects()) EngineLoop.DestroyNow(root);
            d.Loaded = false;
            s_Scenes.Remove(d);
            if (s_Active == d) s_Active = s_Scenes.FirstOrDefault(s => s.Loaded) ?? d;
            var h = sceneUnloaded;
            if (h != null) h(new Scene(d));
        }
    }
}
