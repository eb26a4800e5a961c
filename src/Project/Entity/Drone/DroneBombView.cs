/*
 * Models a bomb that rides on the drone and explodes on its first collision. The explosion
 * detaches the bomb from the drone and damages each DamageTaker in range in proportion to its
 * initial health. It also triggers TakeHit on destructible props and mines and pushes loose
 * rigidbodies. It then hides the model, shakes the camera and plays the effect. Two seconds later
 * ResetPos puts the bomb back under the drone and deactivates it. A 10-second watchdog started on
 * each enable resets a bomb that is still active.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Level;

namespace Assets.Scripts.Project.Entity.Drone
{
    public class DroneBombView : EventView
    {
        private Rigidbody _rigidbody;

        /// <summary>
        /// Captured in Start while the bomb sits under the drone; ResetPos returns the bomb to this
        /// slot.
        /// </summary>
        private Vector3 _firstLocalPos;

        public ParticleSystem Effect;
        public GameObject Model;
        public Transform ParentTransform;
        public Transform DroneTransform;

        /// <summary>
        /// Several contacts can arrive before the reset, and this flag keeps them from triggering
        /// repeated explosions.
        /// </summary>
        private bool _exploding;
        
        private const float _radius = 14;
        private const float _damageRatio = 2f;

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            _rigidbody = GetComponent<Rigidbody>();
            _firstLocalPos = transform.localPosition;
        }

        [UsedImplicitly]
        private void OnCollisionEnter(Collision other)
        {

            if (!_exploding)
            {
                Explode();
            }
        }

        [UsedImplicitly]
        protected override void OnEnable()
        {
            // Each activation starts a fresh watchdog. Deactivating the object stops its
            // coroutines, so a bomb reset earlier leaves no stale watchdog running.
            StartCoroutine(CheckIfActive());
        }

        private IEnumerator CheckIfActive()
        {
            yield return new WaitForSeconds(10);

            // A bomb that is still active after 10 seconds, for example one that never collided,
            // is reset at once.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(ResetPos(0));
            }
        }

        private IEnumerator ResetPos(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            
            transform.SetParent(DroneTransform);
            transform.localPosition = _firstLocalPos;
            Model.SetActive(true);
            Effect.Clear();
            transform.localRotation = Quaternion.identity;
            
            _exploding = false;

            // Makes the bomb kinematic again with gravity off, so it rides with the drone until
            // DroneView releases it.
            _rigidbody.isKinematic = true;
            _rigidbody.useGravity = false;
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.angularVelocity = Vector3.zero;

            gameObject.SetActive(false);
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var dist = (aTarget - aSource).magnitude;

            if (dist > aRange)
            {
                return 0f;
            }

            return 1f - dist / aRange;
        }

        private void Explode()
        {
            _exploding = true;
            // Reparents the bomb away from the moving drone, so the blast and its effect stay at
            // the impact point.
            transform.SetParent(ParentTransform);
            var pos = transform.position;

            var cols = Physics.OverlapSphere(pos, _radius);

            foreach (var col in cols)
            {
                var damage = col.gameObject.GetComponent<DamageTaker>();
                if (damage != null)
                {
                    // Damage is a share of the target's InitialHealth: at 7 units of a 14 radius
                    // the factor is 2 × 0.5 = 1, a full InitialHealth. Anything closer than 7
                    // units takes more than that.
                    var damageValue = _damageRatio * CalculateExplosionValue(transform.position, col.transform.position, _radius);
                    var hitDamage = damage.InitialHealth * damageValue;
                    damage.Damage(hitDamage, false);
                }

                // Searching the parents lets a hit on any child collider of a prop reach its
                // TakeHit, which ignores repeated hits.
                var destroyableObject = col.gameObject.GetComponentInParent<DestroyObject>();
                if (destroyableObject != null)
                {
                    destroyableObject.TakeHit();
                }
                
                var mine = col.gameObject.GetComponent<Mine>();
                if (mine != null)
                {
                    mine.TakeHit();
                }

                var rigidBody = col.GetComponent<Rigidbody>();

                if (rigidBody != null)
                {
                    // Destructible bodies are only released from kinematic and get no push from
                    // this bomb. Trooper-layer bodies are never pushed.
                    if (rigidBody.gameObject.layer == LayerMask.NameToLayer(Enums.GameLayer.Destructible))
                    {
                        rigidBody.isKinematic = false;
                    }
                    else if (rigidBody.gameObject.layer != LayerMask.NameToLayer(Enums.GameLayer.Trooper))
                    {
                        // The push uses a fixed radius of 10, which is smaller than the 14-unit
                        // search radius.
                        rigidBody.AddExplosionForce(300, transform.position, 10.0f, 3.0f);
                    }
                }
            }

            Model.SetActive(false);
            LevelCamera.main.GetComponentInParent<LevelCameraMediator>().OnExplosion();
            Effect.Play();
            // The two-second delay lets the effect play before the bomb is returned and
            // deactivated.
            StartCoroutine(ResetPos(2));
        }
    }
}
