/*
 * Shared state is the per-layer map `_layerDataMap`. `LoadBundle` builds the load data and starts
 * `LoadInner` as a coroutine. `LoadInner` either reports the bundle already on that layer again,
 * or clears the layer, waits for the cache, downloads, stores the result and then dispatches.
 * `Clear` takes a layer's entry out of the map, unloads its bundle and disposes the data.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Core.Manager.Bundle
{
    /// <summary>
    /// Downloads asset bundles onto layers, the way SceneModel loads scenes: one bundle per
    /// layer, a new one replaces the old. Dispatches BundleEvent.Loaded or BundleEvent.Error with
    /// the BundleLoadData.
    /// </summary>
    public class BundleModel : IBundleModel
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>
        /// Holds at most one entry per layer, and only for successful loads.
        /// </summary>
        private readonly Dictionary<BundleLayer, BundleLoadData> _layerDataMap = new Dictionary<BundleLayer, BundleLoadData>();

        public void LoadBundle(string name, BundleLayer layer, bool load = false)
        {
            var data = new BundleLoadData
            {
                Name = name,
                Layer = layer,
                Load = load,
                Path = AssetBundles.Utility.GetAssetBundlePath(name)
            };

            var context = contextView.GetComponent<ContextView>();
            // A plain model cannot run coroutines, so the download runs on the context view's
            // `ContextView` component.
            context.StartCoroutine(LoadInner(data));
        }

        private IEnumerator LoadInner(BundleLoadData data)
        {
            // The same bundle already on its layer is reported loaded again without a download.
            BundleLoadData current;
            if (_layerDataMap.TryGetValue(data.Layer, out current) && current.Path == data.Path)
            {
                // Waiting a frame makes this `Loaded` arrive after `LoadBundle` returns, as it
                // does after a real download.
                yield return null;
                dispatcher.Dispatch(BundleEvent.Loaded, current);
                yield break;
            }

            // The old bundle is unloaded before the download starts, so if the download fails the
            // layer is left empty.
            Clear(data.Layer, true);

            while (!Caching.ready)
                yield return null;

            using (var www = new UnityWebRequest(data.Path))
            {
                // A CRC of 0 skips the checksum test on the downloaded bundle.
                var handler = new DownloadHandlerAssetBundle(www.url, 0);
                www.downloadHandler = handler;

                yield return www.SendWebRequest();
                if (www.error != null)
                {
                    Debug.LogWarning(data.Name + " bundle loading problem. " + www.error);
                    dispatcher.Dispatch(BundleEvent.Error, data);
                    yield break;
                }

                data.Bundle = handler.assetBundle;
            }

            // Only a successful download is recorded, so a request after an error downloads the
            // bundle again.
            _layerDataMap[data.Layer] = data;
            dispatcher.Dispatch(BundleEvent.Loaded, data);
        }

        /// <summary>
        /// clearAll also unloads the objects made from the bundle.
        /// </summary>
        public void Clear(BundleLayer layer, bool clearAll = true)
        {
            BundleLoadData data;
            if (!_layerDataMap.TryGetValue(layer, out data)) return;

            _layerDataMap.Remove(layer);
            if (data.Bundle != null)
            {
                data.Bundle.Unload(clearAll);
            }

            data.Dispose();
        }

        public void ClearLayers(BundleLayer[] layers)
        {
            foreach (var layer in layers)
            {
                // Each layer is cleared with `clearAll` true, which also unloads objects made from
                // its bundle.
                Clear(layer);
            }
        }
    }
}
