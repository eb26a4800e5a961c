/*
 * Sets up a camera that renders into a shared 512x512 render texture and, when a terrain map is
 * assigned, centres it horizontally over that map's mesh. The camera and the texture sit in static
 * fields so other code can reach them without a reference. SetEnabled toggles rendering.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class MapCamera : EventView
    {
        public static Camera main;
        public static RenderTexture RTexture;

        public GameObject TerrainMap;

        [UsedImplicitly]
        protected override void Awake()
        {
            base.Awake();
            if (TerrainMap != null)
            {
                Vector3 center = TerrainMap.GetComponent<MeshFilter>().mesh.bounds.center;
                // Only X and Z follow the bounds centre, which is in mesh-local space; the camera
                // keeps its own height.
                transform.position = new Vector3(center.x, transform.position.y, center.z);
            }

            main = GetComponent<Camera>();

            RTexture = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32);
            RTexture.Create();
            main.targetTexture = RTexture;
        }

        public void SetEnabled(bool state)
        {
            if (main == null)
            {
                return;
            }

            main.enabled = state;
        }
    }
}
