/*
 * Tracks at most one additively loaded scene per SceneLayer, each downloaded as an asset bundle
 * and recorded in two maps, one keyed by layer and one by bundle path. LoadScene checks the path
 * map, then starts a coroutine on the context view's ContextView. That coroutine first clears the
 * target layer, then registers the new entry, downloads the bundle and loads its scene. Clear,
 * ClearLayers and Reload go through ClearInner, which unloads the scene, then the bundle, and
 * drops the entry. Entries enter both maps together, but ClearInner drops the layer key at once
 * and the path key only after the scene unloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.Manager.Scene
{
    public class SceneModel : ISceneModel
    {
        private Dictionary<SceneLayer, LoadData> _layerDataMap;
        private Dictionary<string, LoadData> _pathDataMap;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            _layerDataMap = new Dictionary<SceneLayer, LoadData>();
            _pathDataMap = new Dictionary<string, LoadData>();
        }

        /// <summary>
        /// Returns false only when the path is already tracked and either sits on another layer or
        /// reload is false. With reload true on the same layer, true is returned before the reload
        /// finishes.
        /// </summary>
        public bool LoadScene(string name, SceneLayer layer, OnCompleted onCompleted, bool reload)
        {
            var data = new LoadData
            {
                Layer = layer,
                Name = name,
                Path = AssetBundles.Utility.GetAssetBundlePath(name)
            };

            if (_pathDataMap.ContainsKey(data.Path))
            {
                var loadData = _pathDataMap[data.Path];

                if (loadData.Layer == layer && reload)
                {
                    Reload(layer, onCompleted);
                }
                else
                {
                    Debug.LogWarning("Already loaded.");
                    return false;
                }
            }
            else
            {
                LoadBundleInner(data, onCompleted);
            }

            return true;
        }

        private void LoadBundleInner(LoadData data, OnCompleted onCompleted)
        {
            var context = contextView.GetComponent<ContextView>();
            try
            {
                // StartCoroutine runs the coroutine synchronously up to its first yield, so this
                // catch sees only exceptions thrown before then, not the download error thrown
                // later.
                context.StartCoroutine(LoadBundleWithUwr(data, onCompleted));
            }
            catch (Exception e)
            {
                Debug.LogWarning(data.Name + " scene loading problem. " + e.Message);
            }
        }

        private IEnumerator LoadBundleWithUwr(LoadData data, OnCompleted onCompleted)
        {
            // Waits for the layer's previous scene to unload before registering, so the old entry
            // is out of the maps first.
            yield return ClearInner(data.Layer, null);

            // Registered before the download so that a Clear issued meanwhile finds this entry and
            // sets Cleared.
            Add(data);

            while (!Caching.ready)
                yield return null;


            using (var www = new UnityWebRequest(data.Path))
            {
                LoadData current;
                // A CRC of 0 skips the bundle checksum check.
                var handler = new DownloadHandlerAssetBundle(www.url, 0);
                www.downloadHandler = handler;

                yield return www.SendWebRequest();
                if (www.error != null)
                {
                    Debug.Log("Data : " + data.Path);
                    // Thrown inside the coroutine: onCompleted is not called, and the entry is
                    // taken out of both maps first.
                    if (_layerDataMap.TryGetValue(data.Layer, out current) && current == data)
                        _layerDataMap.Remove(data.Layer);
                    if (_pathDataMap.TryGetValue(data.Path, out current) && current == data)
                        _pathDataMap.Remove(data.Path);
                    throw new Exception(www.error);
                }

                if (data.Cleared)
                {
                    // The layer was cleared while downloading, so the bundle is not kept.
                    if (handler.assetBundle != null)
                        handler.assetBundle.Unload(true);
                    yield break;
                }

                // Kept so that ClearInner or Add can later unload the bundle together with its
                // loaded objects.
                data.Bundle = handler.assetBundle;

                // Loads additively by the SceneName set in Add, so scenes on other layers stay
                // loaded.
                var loadOperation = SceneManager.LoadSceneAsync(data.SceneName, LoadSceneMode.Additive);
                if (loadOperation != null)
                {
                    while (!loadOperation.isDone)
                    {
                        yield return null;
                    }
                }
            }

            // Not reached on a download error or when the layer was cleared mid-download.
            onCompleted?.Invoke(data.Layer);
        }

        /// <summary>
        /// Evicts any entry still holding the layer, such as one registered by another load while
        /// this one waited, without waiting for its scene to unload. Dictionary.Add throws if the
        /// path is already mapped.
        /// </summary>
        private void Add(LoadData data)
        {
            if (_layerDataMap.ContainsKey(data.Layer))
            {
                var oldData = _layerDataMap[data.Layer];
                _layerDataMap.Remove(data.Layer);
                _pathDataMap.Remove(oldData.Path);

                var oldScene = SceneManager.GetSceneByName(oldData.SceneName);
                if (oldScene.isLoaded)
                {
                    SceneManager.UnloadSceneAsync(oldScene);
                }

                if (oldData.Bundle != null)
                {
                    oldData.Bundle.Unload(true);
                }

                oldData.Dispose();
            }

            _layerDataMap.Add(data.Layer, data);
            _pathDataMap.Add(data.Path, data);

            // Example: name "level" gives SceneName "Level"; a one-character name is upper-cased
            // whole.
            data.SceneName = FirstLetterToUpper(data.Name);
        }

        public void Clear(SceneLayer layer, OnCompleted onCompleted)
        {
            var context = contextView.GetComponent<ContextView>();
            context.StartCoroutine(ClearInner(layer, onCompleted));
        }

        private IEnumerator ClearInner(SceneLayer layer, OnCompleted onCompleted)
        {
            if (!_layerDataMap.ContainsKey(layer))
            {
                onCompleted?.Invoke(layer);
                yield break;
            }

            var data = _layerDataMap[layer];

            // Removing the layer key first means a new load on this layer does not meet the old
            // entry.
            _layerDataMap.Remove(layer);
            if (data == null)
            {
                onCompleted?.Invoke(layer);
                yield break;
            }

            // Tells a download still running for this entry to discard its bundle instead of
            // loading the scene.
            data.Cleared = true;
            var sceneByName = SceneManager.GetSceneByName(data.SceneName);
            if (sceneByName.isLoaded)
            {
                var operation = SceneManager.UnloadSceneAsync(data.SceneName);
                if (operation != null)
                {
                    while (!operation.isDone)
                    {
                        yield return null;
                    }
                }
            }

            // Until this runs, LoadScene for the same path still finds it and returns false.
            _pathDataMap.Remove(data.Path);

            if (data.Bundle != null)
            {
                data.Bundle.Unload(true);
            }

            data.Dispose();

            onCompleted?.Invoke(layer);
        }

        public void ClearLayers(SceneLayer[] layers, OnAllCompleted onCompleted)
        {
            // Shared by all callbacks, so onCompleted fires once, after the last layer reports;
            // with an empty array it is never called.
            var count = 0;

            foreach (var layer in layers)
            {
                Clear(layer, sceneLayer =>
                {
                    count++;
                    if (count == layers.Length)
                    {
                        onCompleted(layers);
                    }
                });
            }
        }

        private string FirstLetterToUpper(string str)
        {
            if (str == null)
                return null;

            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            return str.ToUpper();
        }

        public bool LoadScene(string name, SceneLayer layer, bool reload)
        {
            return LoadScene(name, layer, sceneLayer => { }, reload);
        }

        public bool LoadScene(string name, SceneLayer layer)
        {
            return LoadScene(name, layer, sceneLayer => { });
        }

        public bool LoadScene(string name, SceneLayer layer, OnCompleted onCompleted)
        {
            return LoadScene(name, layer, onCompleted, false);
        }

        public void Reload(SceneLayer layer, OnCompleted onCompleted)
        {
            // A layer with nothing loaded returns without calling onCompleted.
            if (!_layerDataMap.ContainsKey(layer)) return;

            var data = _layerDataMap[layer];
            // Reloads by the stored name on the same layer once clearing has freed its path key,
            // so reload can stay false.
            Clear(layer, layer1 => { LoadScene(data.Name, layer1, onCompleted); });
        }
    }

    /// <summary>
    /// Record shared by both maps; Dispose only drops the bundle reference, so callers unload the
    /// bundle first.
    /// </summary>
    class LoadData : IDisposable
    {
        public string Name { get; set; }
        public string SceneName { get; set; }
        public string Path { get; set; }
        public SceneLayer Layer { get; set; }
        public AssetBundle Bundle { get; set; }
        public bool Cleared { get; set; }
        public void Dispose()
        {
            Bundle = null;
        }
    }
}
