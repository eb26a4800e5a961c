/*
 * Holds one asset bundle's name, path, layer, loaded bundle and a Load flag.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Bundle
{
    public class BundleLoadData : IDisposable
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public BundleLayer Layer { get; set; }
        public AssetBundle Bundle { get; set; }
        public bool Load { get; set; }

        /// <summary>
        /// Only drops the bundle reference and does not unload the bundle itself.
        /// </summary>
        public void Dispose()
        {
            Bundle = null;
        }
    }
}
