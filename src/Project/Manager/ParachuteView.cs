/*
 * Reports a dropped parachute's landing: any trigger contact passes its CollectItemData to the
 * manager's Ground.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    // Parachute
    public class ParachuteView : MonoBehaviour
    {
        public CollectibleManager manager;
        public CollectItemData CollectItemData;

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            manager.Ground(CollectItemData);
        }
    }
}
