/*
 * Pools rockets and runs each shot. Get dequeues one, and Wake sends it level toward the target at
 * a fixed speed. The first collision with a listed tag sets _exploded and calls Explode at once,
 * with no fuse. Explode damages, pushes and triggers everything in the radius, stops the smoke,
 * shows the effect and freezes the body. WaitForEffect returns the rocket to the pool after four
 * seconds; Pool must run before Get, and Get returns null when the pool is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Level;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    [RequireComponent(typeof(Rigidbody))]
    public class Rocket : MonoBehaviour
    {
        private static readonly Vector3 SleepPosition = Vector3.one * 1000f;
        private static Transform _poolableManager;

        private const string PoolName = "Rocket";
        private static Queue<GameObject> _pool;

        public GameObject Model;
        public ParticleSystem Effect;
        public ParticleSystem SmokeEffect;
        private float _radius = 14f;
        private float _damageRatio = 2f;
        /// <summary>
        /// Filled in Start; these tags make a rocket explode, and, unlike bullet targets,
        /// EnemyTrooper is not among them.
        /// </summary>
        private List<string> _collideTagList;

        private bool _exploded;

        public static void Pool(int count)
        {
            var manager = GameObject.Find("PoolableManager");
            if (null != manager)
                _poolableManager = manager.transform;
            else
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");

            _pool = new Queue<GameObject>();

            for (var i = 0; i < count; i++)
            {
                var template = Resources.Load<GameObject>(@"Poolable/Rocket");
                var obj = Instantiate(template);
                obj.name = PoolName;
                obj.transform.SetParent(_poolableManager);
                obj.transform.localPosition = SleepPosition;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _pool.Enqueue(obj);
            }
        }

        public static GameObject Get(Transform origin, Vector3 target)
        {
            if (0 == _pool.Count)
            {
                Debug.LogWarning("No object in pool with key Rocket. Increase pool count.");
                return null;
            }
            var behaviour = _pool.Dequeue();
            var grenade = behaviour.GetComponent<Rocket>();
            grenade.Wake(origin, target);

            return behaviour;
        }

        public static void Return(GameObject used)
        {
            used.GetComponent<Rocket>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        [UsedImplicitly]
        private void Start()
        {
            _collideTagList = new List<string> { "Ground", "Other", "House", "Rock", "Tree", "Trooper", "Civil", "Destroyable" };
        }

        public void Wake(Transform origin, Vector3 target)
        {
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
            Model.SetActive(true);

            transform.position = origin.position;
            // The direction is normalised before y is zeroed, so flight stays level and the speed
            // is 30 times the horizontal share of that direction. Example: a level target gives
            // exactly 30.
            var velocity = (target - origin.position).normalized;
            velocity.y = 0f;
            GetComponent<Rigidbody>().velocity = velocity * 30f;
            // The rocket faces opposite its velocity.
            transform.rotation = Quaternion.LookRotation(-velocity);
            _exploded = false;
        }

        private void Sleep()
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = true;
            _exploded = false;
        }

        [UsedImplicitly]
        private void OnCollisionEnter(Collision other)
        {
            // _exploded keeps a second contact during the same flight from exploding again.
            if (_collideTagList.Contains(other.gameObject.tag) && !_exploded)
            {
                _exploded = true;
                Explode();
            }
        }

        #region Explosion

        private void Explode()
        {
            var explosionPos = transform.position;
            var colliders = Physics.OverlapSphere(explosionPos, _radius);
            foreach (var col in colliders)
            {
                var damageTaker = col.gameObject.GetComponent<DamageTaker>();
                if (null != damageTaker)
                {
                    // Uses the same health-scaled falloff as the grenade. Example: a target 3.5
                    // units away in the 14 radius gets 2 × 0.75 = 1.5 times its InitialHealth.
                    var damageRatio = _damageRatio * CalculateExplosionValue(transform.position, col.transform.position, _radius);
                    var damageValue = damageTaker.InitialHealth * damageRatio;

                    damageTaker.Damage(damageValue, false);
                }

                var destroyObject = col.gameObject.GetComponentInParent<DestoryObject.DestroyObject>();
                if (null != destroyObject)
                    destroyObject.TakeHit();

                var rb = col.GetComponent<Rigidbody>();
                if(null != rb)
                {
                    // Bodies on layer 23 are unfrozen first so that the explosion force can move
                    // them.
                    if (rb.gameObject.layer == 23)
                        rb.isKinematic = false;

                    rb.AddExplosionForce(300, transform.position, 10f, 3.0f);
                }
                var mine = col.gameObject.GetComponent<Mine>();
                if (null != mine)
                    mine.TakeHit();
            }

            Model.SetActive(false);
            SmokeEffect.Stop();
            LevelCamera.main.GetComponentInParent<LevelCameraMediator>().OnExplosion();
            // Here the effect stays parented to the rocket, and only its world rotation is set.
            Effect.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
            Effect.Play();
            // Freezing the body keeps the rocket, and with it the attached effect, in place while
            // the effect plays.
            GetComponent<Rigidbody>().isKinematic = true;

            StartCoroutine(WaitForEffect());
        }

        private IEnumerator WaitForEffect()
        {
            yield return new WaitForSeconds(4f);
            // Resets the effect's local position before the rocket is parked for reuse.
            Effect.gameObject.transform.localPosition = Vector3.zero;
            Return(gameObject);
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var v = aTarget - aSource;
            var dist = v.magnitude;
            if (dist > aRange)
                return 0;
            // Linear falloff from 1 at the centre to 0 at the range.
            return 1 - dist / aRange;
        }

        #endregion
    }
}
