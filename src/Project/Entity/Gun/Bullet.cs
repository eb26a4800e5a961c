/*
 * Pools bullet objects and runs each one's flight. Pool fills a shared static queue parked under
 * the PoolableManager, and Get dequeues one and calls Wake to set its damage, trail style, tag,
 * velocity and lifetime timer. Pool must run before Get, and each bullet's Start must have cached
 * its components before Wake uses them. OnTriggerEnter compares the bullet's tag with the other
 * collider's tag: environment tags end the flight and target tags call Hit. Remove sends the
 * bullet back through Return, and the _active flag keeps a bullet from being queued twice.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.DestoryObject;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour
    {
        /// <summary>
        /// Parking spot for idle bullets, relative to the PoolableManager.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000f;
        private static Transform _poolableManager;

        private const string PoolName = "Bullet";
        private static Queue<GameObject> _pool;
        private static Dictionary<BulletType, string> _tagMap;

        /// <summary>
        /// Wake indexes this by (int)SkillType, so it needs an entry for every skill value that is
        /// fired.
        /// </summary>
        [Header("0:Red - 1:Green - 2:Blue")] public BulletStyle[] StyleMap;

        private float _damage = 10f;
        /// <summary>
        /// Destroy uses this as a lifetime in seconds, not as a distance.
        /// </summary>
        private float _range = 0.7f;
        public GameObject ImpactEffect;

        private bool _active;
        private Coroutine _lifetime;
        private Collider _collider;
        private Rigidbody _rigidbody;
        private TrailRenderer _trailRenderer;
        private SkillType _skillType;
        private Dictionary<string, AudioSource> _audioSourceMap;
        private List<string> _removeTagList;

        public static void Pool(int count)
        {
            var manager = GameObject.Find("PoolableManager");
            if (null != manager)
                _poolableManager = manager.transform;
            else
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");

            _tagMap = new Dictionary<BulletType, string> {
                                                             { BulletType.Trooper, "TrooperBullet" },
                                                             { BulletType.Enemy,   "EnemyBullet"   }
                                                         };

            _pool = new Queue<GameObject>();

            for (var i = 0; i < count; i++)
            {
                var template = Resources.Load<GameObject>(@"Poolable/Bullet");
                var obj = Instantiate(template);
                obj.name = PoolName;
                obj.transform.SetParent(_poolableManager);
                obj.transform.localPosition = SleepPosition;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _pool.Enqueue(obj);
            }
        }

        public static void Get(Transform origin, float damage, float range, float speed, BulletType type, string soundEffect, SkillType skillType)
        {
            // An empty pool drops the shot with only a warning; no bullet is created on demand.
            if (0 == _pool.Count)
            {
                Debug.LogWarning("No object in pool with key Bullet. Increase pool count.");
                return;
            }

            var bullet = _pool.Dequeue();
            if (null == bullet.GetComponent<Bullet>())
                return;

            bullet.GetComponent<Bullet>().Wake(origin, damage, range, speed, type, soundEffect, skillType);
        }

        public static void Return(GameObject used)
        {
            used.GetComponent<Bullet>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        [UsedImplicitly]
        private void Start()
        {
            _collider = GetComponent<Collider>();
            _rigidbody = GetComponent<Rigidbody>();
            _trailRenderer = GetComponent<TrailRenderer>();
            _audioSourceMap = new Dictionary<string, AudioSource>();
            // Colliders with these tags end the flight on entry or exit, and on entry they also
            // get the impact effect.
            _removeTagList = new List<string> { "Ground", "Other", "House", "Rock", "Tree" };
            // Audio sources are keyed by child object name, the key that Wake matches against
            // audioKey; two children with the same name would make Dictionary.Add throw.
            foreach (Transform child in transform)
                _audioSourceMap.Add(child.gameObject.name, child.GetComponent<AudioSource>());
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (_removeTagList.Contains(other.gameObject.tag))
            {
                // The impact effect is moved onto the hit object so it stays there while the
                // bullet is recycled; ImpactEffectSetParent takes it back after two seconds.
                ImpactEffect.transform.SetParent(other.gameObject.transform);
                ImpactEffect.GetComponent<ParticleSystem>().Play();
                StartCoroutine(ImpactEffectSetParent());
                Remove();
            }

            // Enemy bullets damage Trooper and Civil colliders; trooper bullets damage
            // EnemyTrooper, Destroyable and Civil ones.
            if (gameObject.tag == "EnemyBullet")
                if (other.gameObject.tag == "Trooper" || other.gameObject.tag == "Civil")
                    Hit(other);

            if (gameObject.tag == "TrooperBullet")
                if (other.gameObject.tag == "EnemyTrooper" || other.gameObject.tag == "Destroyable" || other.gameObject.tag == "Civil")
                    Hit(other);
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            if (_removeTagList.Contains(other.gameObject.tag))
                Remove();
        }

        private void Hit(Collider other)
        {
            // A DamageTaker anywhere up the hierarchy takes priority; a DestroyObject is looked
            // for only when there is none.
            var target = other.gameObject.GetComponentInParent<DamageTaker>();
            if (null != target)
                target.Damage(_damage, true);
            else {
                var destroyObject = other.gameObject.GetComponentInParent<DestoryObject.DestroyObject>();
                if (null != destroyObject)
                    destroyObject.TakeHit();
                else
                    Debug.LogWarning("Not a destroy Object for bullet.");
            }

            // Green-skill bullets pierce: they keep flying after a hit and end only by lifetime or
            // by environment contact.
            if (SkillType.Green == _skillType) {
                return;
            }

            Remove();
        }

        private void Remove()
        {
            // A bullet that is not active is already back in the pool; the stored lifetime
            // coroutine is stopped so it cannot recycle a later shot.
            if (!_active)
                return;
            if (null != _lifetime)
                StopCoroutine(_lifetime);
            _lifetime = null;
            _active = false;
            Return(gameObject);
        }

        public void Wake(Transform origin, float damage, float range, float speed, BulletType type, string audioKey, SkillType skillType)
        {
            _damage = damage;
            _range = range;
            _skillType = skillType;
            _collider.enabled = true;
            _rigidbody.isKinematic = false;
            _trailRenderer.enabled = true;
            // According to the header, index 1 holds the Green style, so a skill whose value is 1
            // gets that gradient, width and trail time.
            _trailRenderer.colorGradient = StyleMap[(int)skillType].Gradient;
            _trailRenderer.widthMultiplier = StyleMap[(int)skillType].Width;
            _trailRenderer.time = StyleMap[(int)skillType].Time;
            transform.position = origin.position;
            transform.rotation = origin.rotation;
            gameObject.tag = _tagMap[type];
            // Velocity follows the origin's forward axis, so the caller aims by rotating origin.
            _rigidbody.velocity = origin.forward * speed;
            _active = true;
            if (_audioSourceMap.ContainsKey(audioKey))
                _audioSourceMap[audioKey].Play();
            // The coroutine is stored so that Remove can cancel the timer when the bullet ends
            // early.
            _lifetime = StartCoroutine(Destroy());
        }

        private void Sleep()
        {
            _collider.enabled = false;
            _trailRenderer.enabled = false;
            _rigidbody.isKinematic = true;
        }

        public IEnumerator Destroy()
        {
            // Example: a range of 0.7 recycles the bullet 0.7 seconds after Wake, unless something
            // removed it first.
            yield return new WaitForSeconds(_range);

            if (!_active)
                yield break;

            Remove();
        }

        public IEnumerator ImpactEffectSetParent()
        {
            yield return new WaitForSeconds(2f);
            // Puts the effect back on the bullet at its trailing offset, ready for the next shot.
            ImpactEffect.transform.SetParent(gameObject.transform);
            ImpactEffect.transform.localPosition = new Vector3(0f, 0f, -1.8f);
        }
    }
}
