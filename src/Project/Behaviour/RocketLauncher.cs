using Assets.Scripts.Project.Entity.Gun;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    public class RocketLauncher : MonoBehaviour
    {
        public Transform GunPoint;

        /// <summary>
        /// Fires a pooled rocket from GunPoint, or from this object when GunPoint is not set.
        /// </summary>
        public void Launch(Vector3 target)
        {
            Rocket.Get(GunPoint != null ? GunPoint : transform, target);
        }
    }
}
