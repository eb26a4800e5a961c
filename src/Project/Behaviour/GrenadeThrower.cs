/*
 * Spawns a grenade aimed at a world target, starting from the gun point, or, for the infinite
 * variant, from 2 units above this object.
 */
using Assets.Scripts.Project.Entity.Gun;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour 
{
    public class GrenadeThrower : MonoBehaviour 
    {
        public Transform GunPoint;
        
        public void Throw(Vector3 target, bool isInfinite = false)
        {
            if (isInfinite)
            {
                Grenade.Get(new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z), target);
                return;
            }
            // Only the non-infinite path needs GunPoint; without it nothing is thrown and a
            // warning is logged.
            if (GunPoint == null)
            {
                Debug.LogWarning("Gun point not set for GrenadeThrower.");
                return;
            }
            Grenade.Get(GunPoint,  target);
        }
    }
}
