/*
 * Spins the upper radar part at 180 degrees per second around its local Y axis once Repaired has
 * been called.
 */
namespace Assets.Scripts.Project.Entity.Radar
{
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class Radar : EventView
    {
        public Transform UpperRadar;
        public bool IsRepaired;

        public void Repaired()
        {
            IsRepaired = true;
        }

        [UsedImplicitly]
        private void Update()
        {
            if (IsRepaired)
            {
                UpperRadar.Rotate(0, 180f * Time.deltaTime, 0);
            }
        }
    }
}
