/*
 * Pools grenades and runs each throw. Get dequeues one and calls Wake, which enables physics and
 * launches it on a 45-degree arc toward the target. The first collision with a Ground-tagged
 * object sets _exploded and starts Explode. After a short fuse, Explode damages, pushes and
 * triggers everything within the radius, then shows the effect. WaitForEffect later reattaches the
 * effect and returns the grenade through Return, whose Sleep clears _exploded for the next throw.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Level;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    [RequireComponent(typeof(Rigidbody))]
    public class Grenade : MonoBehaviour
    {
        private static readonly Vector3 SleepPosition = Vector3.one * 1000f;
        private static Transform _poolableManager;

        private const string PoolName = "Grenade";
        private static Queue<GameObject> _pool;
        public ParticleSystem Effect;
        private float _radius = 14f;
        /// <summary>
        /// Multiplier on a target's InitialHealth at zero distance; Explode scales it down with
        /// distance.
        /// </summary>
        private float _damageRatio = 2f;
        /// <summary>
        /// Fuse in seconds between touching the ground and exploding.
        /// </summary>
        private float _explosionTime = .5f;

        /// <summary>
        /// Set on the first ground contact so that later bounces do not start another explosion;
        /// only Sleep clears it.
        /// </summary>
        private bool _exploded;

        public GameObject Model;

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
                var template = Resources.Load<GameObject>(@"Poolable/Grenade");
                var obj = Instantiate(template);
                obj.name = PoolName;
                obj.transform.SetParent(_poolableManager);
                obj.transform.localPosition = SleepPosition;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _pool.Enqueue(obj);
            }
        }

        /// <summary>
        /// The two Get overloads differ only in how the start point is given; callers must handle
        /// the null returned when the pool is empty.
        /// </summary>
        public static GameObject Get(Transform origin, Vector3 target)
        {
            if (0 == _pool.Count)
            {
                Debug.LogWarning("No object in pool with key Grenade. Increase pool count.");
                return null;
            }
            var behaviour = _pool.Dequeue();
            var grenade = behaviour.GetComponent<Grenade>();
            grenade.Wake(origin, target);

            return behaviour;
        }

        public static GameObject Get(Vector3 origin, Vector3 target)
        {
            if (0 == _pool.Count)
            {
                Debug.LogWarning("No object in pool with key Grenade. Increase pool count.");
                return null;
            }
            var behaviour = _pool.Dequeue();
            var grenade = behaviour.GetComponent<Grenade>();
            grenade.Wake(origin, target);

            return behaviour;
        }

        public static void Return(GameObject used)
        {
            used.GetComponent<Grenade>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        public void Wake(Transform origin, Vector3 target)
        {
            // The effect is looked up again on each wake because Explode detaches it and
            // WaitForEffect reattaches it.
            Effect = gameObject.GetComponentInChildren<ParticleSystem>();
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
            Model.SetActive(true);
            GetComponent<TrailRenderer>().enabled = true;

            // Position must be set before AddForceToPoint, which measures distance and height from
            // the current transform.
            transform.position = origin.position;
            AddForceToPoint(target);
        }

        public void Wake(Vector3 origin, Vector3 target)
        {
            Effect = gameObject.GetComponentInChildren<ParticleSystem>();
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
            Model.SetActive(true);
            GetComponent<TrailRenderer>().enabled = true;
            transform.position = origin;
            AddForceToPoint(target);
        }

        private void Sleep()
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = true;
            _exploded = false;
        }

        [UsedImplicitly]
        
        private void OnCollisionEnter(Collision collision)
        {
            if ("Ground" == collision.gameObject.tag && !_exploded)
            {
                _exploded = true;
                StartCoroutine(Explode(collision));
            }
        }

        private void AddForceToPoint(Vector3 target)
        {
            var rb = GetComponent<Rigidbody>();
            var point = target;

            // Gravity comes from the physics settings, so the computed arc matches how the
            // rigidbody will fall.
            var gravity = Physics.gravity.magnitude;
            // Selected angle in radians
            var angle = Mathf.PI / 4;

            // Positions of this object and the target on the same plane
            var planarTarget = new Vector3(point.x, 0f, point.z);
            var planarPosition = new Vector3(transform.position.x, 0f, transform.position.z);

            // Planar distance between objects
            var distance = Vector3.Distance(planarTarget, planarPosition);
            // Distance along the y axis between objects
            float yOffset = transform.position.y - point.y;

            // Launch speed for a 45-degree shot covering the planar distance and the height
            // difference; the square root is real only while distance × tan(angle) + yOffset is
            // positive. Example: gravity 9.81, distance 10 and yOffset 0 give sqrt(490.5 / 10) ≈
            // 7.0, and dividing by cos 45° gives ≈ 9.9.
            var initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

            // Built as if aiming along +z: a speed of 9.9 gives about 7.0 up and 7.0 forward.
            var velocity = new Vector3(0f, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

            // Rotate our velocity to match the direction between the two objects
            float angleBetweenObjects = Vector3.Angle(Vector3.forward, planarTarget - planarPosition) * (point.x > transform.position.x ? 1 : -1);
            // Vector3.Angle is unsigned (0 to 180), so the sign from the x comparison decides
            // whether the +z launch turns left or right around the up axis.
            Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

            rb.velocity = finalVelocity;
            rb.angularVelocity = Random.insideUnitSphere;
        }

        #region Explosion

        private IEnumerator Explode(Collision collision)
        {
            yield return new WaitForSeconds(_explosionTime);

            var explosionPos = transform.position;
            // Each collider in the radius is processed separately, so an object with several
            // colliders can be handled once per collider.
            var colliders = Physics.OverlapSphere(explosionPos, _radius);
            foreach (var col in colliders)
            {
                var damageTaker = col.gameObject.GetComponent<DamageTaker>();
                if (null != damageTaker)
                {
                    // Damage scales with the target's own InitialHealth. Example: a target 7 units
                    // away in the 14 radius gets falloff 0.5 and ratio 1.0, so it takes its full
                    // initial health; at the centre it takes twice that.
                    var damageRatio = _damageRatio * CalculateExplosionValue(transform.position, col.transform.position, _radius);
                    var damageValue = damageTaker.InitialHealth * damageRatio;

                    damageTaker.Damage(damageValue, false);
                }

                var destroyObject = col.gameObject.GetComponentInParent<DestoryObject.DestroyObject>();
                if (null != destroyObject)
                    destroyObject.TakeHit();

                var rb = col.GetComponent<Rigidbody>();
                if (null != rb)
                {
                    // Bodies on layer 23 are made non-kinematic first so that the explosion force
                    // can move them.
                    if (rb.gameObject.layer == 23)
                        rb.isKinematic = false;

                    rb.AddExplosionForce(300, transform.position, 10f, 3.0f);
                }
                var mine = col.gameObject.GetComponent<Mine>();
                if (null != mine)
                    mine.TakeHit();
            }

            Model.SetActive(false);
            // Notifies the camera mediator found above the main level camera.
            LevelCamera.main.GetComponentInParent<LevelCameraMediator>().OnExplosion();
            // The effect is detached so it plays in world space, and the -90° x rotation turns its
            // forward axis to world up.
            Effect.transform.SetParent(null);
            Effect.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
            Effect.Play();

            GetComponent<TrailRenderer>().enabled = false;

            StartCoroutine(WaitForEffect());
        }

        private IEnumerator WaitForEffect()
        {
            yield return new WaitForSeconds(4f);
            Effect.transform.SetParent(transform);
            Effect.gameObject.transform.localPosition = Vector3.zero;
            // The grenade goes back to the pool four seconds after the effect starts, once the
            // effect is reattached at its centre.
            Return(gameObject);
        }

        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var v = aTarget - aSource;
            var dist = v.magnitude;
            // Linear falloff: 1 at the centre, 0 at or beyond the range.
            if (dist > aRange)
                return 0;
            return 1 - dist / aRange;
        }

        #endregion
    }
}
