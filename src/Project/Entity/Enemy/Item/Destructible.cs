/*
 * Base for destructible props: it switches its colliders on and off and gives subclasses an
 * explosion that reaches everything within ExplosionEffectRadius. Damage falls off linearly with
 * distance, snipers are removed instead of damaged, and rigidbodies receive an explosion force.
 * Subclasses decide when to explode and set the state that Id and IsDestroyed expose.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Item
{
    public class Destructible : EventView, IDestructible
    {
        public string _id;
        protected bool _isDestroyed;

        public MeshFilter Model;
        public SphereCollider ClickCollider;
        public ParticleSystem[] Effect;
        public bool Disabled;

        public float ExplosionEffectRadius = 10;
        public float ExplosionEffectPower = 300;

        public string Id => _id;
        public bool IsDestroyed => _isDestroyed;

        /// <summary>
        /// The interface's dispatcher is the view's own, so listeners reached through IDestructible
        /// hear the same events.
        /// </summary>
        IEventDispatcher IDestructible.dispatcher => base.dispatcher;

        protected override void Start()
        {
            base.Start();

            if (Disabled)
                Deactivate();
        }

        public void Activate()
        {
            // ClickCollider is switched separately because it need not sit on this GameObject;
            // every collider on this object follows the same flag.
            ClickCollider.enabled = true;
            var selfCollider = GetComponents<Collider>();
            foreach (var item in selfCollider)
                item.enabled = true;
        }

        public void Deactivate()
        {
            ClickCollider.enabled = false;
            var selfCollider = GetComponents<Collider>();
            foreach (var item in selfCollider)
                item.enabled = false;
        }
        #region Explosion

        protected void EffectOthers()
        {
            // Mast and Tower call Deactivate first, and disabled colliders are not returned by
            // this query, so the prop does not hit itself.
            var colliders = Physics.OverlapSphere(transform.position, ExplosionEffectRadius);
            foreach (var col in colliders)
            {
                var damageTaker = col.gameObject.GetComponent<DamageTaker>();
                if (damageTaker != null)
                {
                    var enemy = col.gameObject.GetComponent<IEnemy>();
                    // A sniper anywhere inside the sphere is removed outright rather than damaged.
                    if (enemy != null && enemy.Type == EnemyType.Sniper)
                        enemy.Remove();
                    else
                    {
                        // For example, power 300, radius 10 and a target 4 units away give 300 ×
                        // (1 − 0.4) = 180 damage.
                        float power = ExplosionEffectPower * CalculateExplosionValue(transform.position, col.transform.position, ExplosionEffectRadius);
                        damageTaker.Damage(power, false);
                    }
                }

                var rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Bodies on layer 23 are made non-kinematic so that the force below can move
                    // them.
                    if (rb.gameObject.layer == 23)
                        rb.isKinematic = false;

                    // An upwards modifier of 3 applies the force as if from 3 units below the
                    // centre, so bodies are lifted as well as pushed out.
                    rb.AddExplosionForce(ExplosionEffectPower, transform.position, ExplosionEffectRadius, 3);
                }
            }
        }

        #endregion Explosion

        protected void RemoveCursor()
        {
            var cursor = GetComponentInChildren<EnemyCursor>();
            if (cursor != null)
                cursor.transform.SetParent(null);
        }

        protected static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            float dist = (aTarget - aSource).magnitude;
            // Beyond the range the factor is 0; inside it, the factor falls from 1 at the source
            // to 0 at the edge.
            if (dist > aRange)
                return 0;

            return 1f - (dist / aRange);
        }
    }
}
