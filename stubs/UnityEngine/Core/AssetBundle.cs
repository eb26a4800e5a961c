// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest, AssetBundleRequest and Caching: a bundle here
// is empty (engine scenes are not written), and its loads complete over frames as async operations.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly string[] m_ScenePaths;

        internal AssetBundle(string name, string[] scenePaths)
        {
            this.name = name;
            m_ScenePaths = scenePaths ?? new string[0];
        }

        public bool isStreamedSceneAssetBundle { get { return m_ScenePaths.Length > 0; } }

        public string[] GetAllScenePaths() { return (string[])m_ScenePaths.Clone(); }

        public string[] GetAllAssetNames() { return new string[0]; }

        public bool Contains(string name) { return false; }

        /// <summary>
        /// Always null in this stub, while Unity returns the named asset when the bundle holds it.
        /// </summary>
        public Object LoadAsset(string name) { return null; }

        public T LoadAsset<T>(string name) where T : Object { return null; }

        public Object LoadAsset(string name, Type type) { return null; }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) { return new AssetBundleRequest(); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(); }

        public Object[] LoadAllAssets() { return new Object[0]; }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

        /// <summary>
        /// The path is never read, so a bundle named after the file comes back even where Unity,
        /// failing to load the file, would return null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) { return new AssetBundle(System.IO.Path.GetFileName(path), null); }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(new AssetBundle(System.IO.Path.GetFileName(path), null));
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(new AssetBundle("memory", null));
        }

        internal static AssetBundle Empty(string name) { return new AssetBundle(name, null); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle m_Bundle;
        private int m_Frames = 1;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            m_Bundle = bundle;
            Track();
        }

        public AssetBundle assetBundle { get { return isDone ? m_Bundle : null; } }

        internal override void Poll()
        {
            if (--m_Frames > 0) return;
            Finish();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() { Track(); }

        public Object asset { get { return null; } }

        public Object[] allAssets { get { return new Object[0]; } }

        internal override void Poll() { Finish(); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }

        public static bool ClearCache() { return true; }
    }
}
