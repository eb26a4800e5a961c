/*
 * Runs a one-shot mine. A trooper, enemy or civilian entering its trigger, or a TakeHit call from
 * an explosion, detonates it. TakeHit hides the model and disables the sphere collider so the
 * trigger cannot fire again. It then damages every listed-tag collider within the radius by
 * distance, pushes their rigidbodies unless the mine is Special, and destroys the object two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    public class Mine : MonoBehaviour
    {
        private const float Radius = 5f;
        private const float ExplosionTime = 2f;

        public ParticleSystem ExplosionEffect;
        private readonly List<string> _effectedTagList = new List<string> {"EnemyTrooper", "Trooper", "Civil"};

        public bool Special;

        public GameObject Model;

        public float Power = 2000f;

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (!(_effectedTagList.Contains(other.gameObject.tag)))
                return;

            TakeHit();
        }

        public void TakeHit()
        {
            ExplosionEffect.Play();
            Model.SetActive(false);
            GetComponent<SphereCollider>().enabled = false;
            var effectedCols = Physics.OverlapSphere(transform.position, Radius);
            foreach (var col in effectedCols)
            {
                // Only trooper, enemy and civilian colliders are damaged or pushed.
                if (!(_effectedTagList.Contains(col.gameObject.tag)))
                    continue;

                var damageTaker = col.gameObject.GetComponent<DamageTaker>();
                if (null != damageTaker)
                {
                    // Damage is Power scaled by falloff, not by health. Example: a target 2.5
                    // units away in the 5 radius takes 2000 × 0.5 = 1000.
                    var damageRatio = Power * CalculateExplosionValue(transform.position, col.transform.position, Radius);

                    damageTaker.Damage(damageRatio, false);
                }

                // Special mines damage every affected collider but push nothing.
                if (Special) continue;

                var rb = col.GetComponent<Rigidbody>();
                if (null != rb)
                    rb.AddExplosionForce(Power, transform.position, Radius, 3.0f);
            }

            StartCoroutine(Explode());
        }

        private IEnumerator Explode()
        {
            yield return new WaitForSeconds(ExplosionTime);
            // The mine object is destroyed rather than pooled.
            Destroy(gameObject);
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var v = aTarget - aSource;
            var dist = v.magnitude;
            if (dist > aRange)
                return 0;
            return 1 - dist / aRange;
        }

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            // Editor-only icon drawn at the mine's position.
            Gizmos.DrawIcon(transform.position, "mine.png", false);
        }
    }
}
