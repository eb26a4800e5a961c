/*
 * Base enemy view shared by every enemy kind, plus a static pool of prefab instances. Pool fills
 * one queue per pool name, and Get hands out an instance and calls Wake(vo) to reset it for a
 * spawn. On death, Dead dispatches PreDead to the mediator; the Destroy coroutine then plays the
 * death animation and either returns a temp enemy to the pool or calls Remove, which dispatches
 * Dead and deactivates the object. The remaining members drive movement, firing, suit and weapon
 * setup, and expose settings that subclasses override.
 */
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Enums;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class Enemy : EventView, IMortal, IEnemy
    {
        /// <summary>
        /// Set to Wake while the pool has the instance handed out, and to Sleep once it is
        /// returned.
        /// </summary>
        public PoolState State;
        /// <summary>
        /// Each name serves as the Resources path suffix, the pool key and the instance name that
        /// Return uses to find its queue.
        /// </summary>
        private static readonly String[] PoolNames = new String[]{"SniperTemp","EnemyTemp"};
        /// <summary>
        /// Local position (1000, 1000, 1000) under the pool parent, where idle instances are
        /// parked.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000;
        private static Transform _poolableManager;
        /// <summary>
        /// Shared by every Enemy type and built by Pool, so Pool has to run before Get or Return.
        /// </summary>
        private static Dictionary<String, Queue<GameObject>> _poolMap;
        public GameObject ImpactEffect;

        private NavMeshAgent _agent;
        public SkinnedMeshRenderer BodyModel;
        public string _id;
        public MeshFilter WeaponModel;
        /// <summary>
        /// SetWeapon scales weapon damage by this value, so it must be set before the weapon is
        /// equipped.
        /// </summary>
        public float DamageMultiplier = 1.0f;
        
        protected MoveBehaviour _moveBehaviour;
        protected GrenadeThrower _grenadeThrower;
        protected FireBehaviour _fireBehaviour;
        protected DamageTaker _damageTaker;
        public ISensor EnemySensor;
        public string Weapon = "ak47";
        public CollectibleType _dropItemType;
        protected Animator _animator;

        public bool IsTempEnemy;
        protected Animation _animationParent;

        public static void Pool(int count)
        {
            // If no PoolableManager object is found, the parent keeps its previous value, which is
            // null on first use, and the instances sit at the scene root.
            GameObject poolableManager = GameObject.Find("PoolableManager");
            if (poolableManager != null)
                _poolableManager = poolableManager.transform;

            // A new map replaces any earlier one, so a second call drops the queues built by the
            // first.
            _poolMap = new Dictionary<string, Queue<GameObject>>();

            foreach (string key in PoolNames)
            {
                Queue<GameObject> enemyQueue = new Queue<GameObject>();
                for (int i = 0; i < count; i++)
                {
                    GameObject prefab = Resources.Load<GameObject>("Poolable/" + key);
                    
                    GameObject enem = Instantiate<GameObject>(prefab);
                    enem.name = key;
                    enem.transform.SetParent(_poolableManager);
                    enem.transform.localPosition = SleepPosition;
                    enem.transform.localEulerAngles = Vector3.zero;
                    enem.transform.localScale = Vector3.one;
                    // The agent is disabled before the object is parked and deactivated. It is
                    // enabled again only in Wake, after the spawn position has been set.
                    NavMeshAgent agent = enem.GetComponent<NavMeshAgent>();
                    if (agent != null)
                        agent.enabled = false;
                    enem.SetActive(false);
                    enemyQueue.Enqueue(enem);
                }

                _poolMap.Add(key, enemyQueue);
            }
        }

        public static GameObject Get(PoolEnemyVo vo)
        {
            // Returns null for an unknown key or an empty queue, so callers must check the result.
            if (!_poolMap.ContainsKey(vo.PoolKey))
            {
                Debug.LogWarning("No object in pool with key " + vo.PoolKey + " . Increase pool count.");
                return null;
            }

            if (_poolMap[vo.PoolKey].Count == 0)
            {
                Debug.LogWarning("No object in pool with key . Increase pool count.");
                return null;
            }

            GameObject enemy = _poolMap[vo.PoolKey].Dequeue();
            Imp.Enemy enemyComp = enemy.GetComponent<Imp.Enemy>();
            // Parenting happens before Wake, so the world position and local scale that Wake
            // applies take effect under the new parent.
            enemy.transform.SetParent(vo.Transform);
            enemyComp.Wake(vo);

            return enemy;
        }

        protected virtual void Return(GameObject used)
        {
            NavMeshAgent agent = used.GetComponent<NavMeshAgent>();
            if (agent != null)
                agent.enabled = false;
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;

            // The queue is found by the object's name, which only works while that name still
            // matches the PoolNames key set in Pool.
            _poolMap[used.name].Enqueue(used);
            used.GetComponent<Enemy>().Sleep();
            used.SetActive(false);
        }

        protected virtual void Wake(PoolEnemyVo vo)
        {
            State = PoolState.Wake;

            _agent = GetComponent<NavMeshAgent>();
            gameObject.SetActive(true);
            transform.position = vo.SpawnPos;
            _id = vo.Id;
            // The position is set before the agent is enabled, so the agent starts from the spawn
            // point.
            if (_agent != null)
                _agent.enabled = true;
            _moveBehaviour = GetComponent<MoveBehaviour>();
            _grenadeThrower = GetComponent<GrenadeThrower>();

            DamageMultiplier = vo.DamageMultiplier;
            _damageTaker = GetComponent<DamageTaker>();
            // Health comes from the spawn data and is written before Revert runs.
            _damageTaker._initialHealth = vo.EnemyHealth;
            EnemySensor = GetComponentInChildren<ISensor>();

            if(EnemySensor == null)
            {
                Debug.LogWarning("Enemy Sensor is null!!!");
            }
            _animator = GetComponentInChildren<Animator>();

            EnemySensor.Init();
            EnemySensor.Targets = vo.Targets;
            EnemySensor.Activate();

            // Scale is uniform: a vo.Scale of 1.5 gives (1.5, 1.5, 1.5).
            transform.localScale = Vector3.one * vo.Scale;
            _damageTaker.Revert();
            _fireBehaviour = GetComponent<FireBehaviour>();
            // Enemy kinds without a FireBehaviour skip fire setup.
            if (_fireBehaviour != null)
            {
                _fireBehaviour.FireSpeed = vo.FireDelay;
                _fireBehaviour.Alive();
            }
        }

        protected virtual void Sleep()
        {
            // Clearing Die keeps a reused instance from waking up in its death state.
            EnemySensor.Reset();
            _animator.SetBool("Die", false);
            State = PoolState.Sleep;
        }

        protected override void Start()
        {
            base.Start();
            transform.localScale = Vector3.one * 1.2f;
        }

        public virtual void Throw(Vector3 target)
        {
            _grenadeThrower.Throw(target, false);
        }

        public virtual void Move(Vector3 target)
        {
            _moveBehaviour.Move(target);
        }

        public virtual void SetSuit(EnemySuitVo suitVo, EnvironmentType envType)
        {
            BodyModel.sharedMesh = suitVo.Model;
            // There is one slot per suit material, and every slot gets the environment's material,
            // so a MaterialCount of 3 in DesertAreas gives three DesertMaterial slots.
            Material[] mats = new Material[suitVo.MaterialCount];
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = GetEnvTypeMaterial(suitVo, envType);
            }

            BodyModel.sharedMaterial = envType == EnvironmentType.SnowAreas
                ? suitVo.SnowMaterial
                : suitVo.Material;
            BodyModel.materials = mats;
        }

        private Material GetEnvTypeMaterial(EnemySuitVo suitVo,EnvironmentType envType)
        {
            switch (envType)
            {
                case EnvironmentType.RuralAreas:
                    return suitVo.Material;
                case EnvironmentType.SnowAreas:
                    return suitVo.SnowMaterial;
                case EnvironmentType.DesertAreas:
                    return suitVo.DesertMaterial;
                default:
                    // Only rural, snow and desert environments are handled; any other value
                    // throws.
                    throw new ArgumentOutOfRangeException("envType", envType, null);
            }
        }

        public virtual void TurnBack()
        {
            if (_moveBehaviour != null)
                _moveBehaviour.TurnBack();
        }

        public virtual void Fire(Transform target)
        {
            _fireBehaviour.Fire(target);
        }

        public virtual void Dead(bool isBullet = false)
        {
            // isBullet travels as the event payload, and the mediator reads it as the headshot
            // flag.
            dispatcher.Dispatch(EnemyEvent.PreDead, isBullet);
            StartCoroutine(Destroy());
        }

        public virtual void SetWeapon(ItemVo weapon)
        {
            _fireBehaviour = GetComponent<FireBehaviour>();
            // Recording the key lets WeaponKey report the equipped weapon.
            WeaponKey = weapon.MetaKey;
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            _fireBehaviour.AttackRange = weapon.Range;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            // Damage is fixed at this point, so 10 with a multiplier of 1.5 gives 15, and a later
            // change to Damage does not affect a weapon that is already equipped.
            _fireBehaviour.Damage = weapon.Damage * DamageMultiplier;
            _fireBehaviour.SkillType = weapon.SkillType;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            if (_fireBehaviour.SkillType == SkillType.Blue)
                _fireBehaviour.Accuracy = 2f;
            else if (_fireBehaviour.SkillType == SkillType.Boss)
                _fireBehaviour.Accuracy = 6f;
            else
                _fireBehaviour.Accuracy = 1f;
            WeaponModel.sharedMesh = weapon.Asset.Model;
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0, 0);
        }

        public virtual void Damaged()
        {
            EnemySensor.Alert(false);
        }

        /// <summary>
        /// Setup for enemies that are not handed out by the pool. Unlike Wake(vo), it initialises
        /// movement, but it does not reset health, set targets or activate the sensor.
        /// </summary>
        public virtual void Wake()
        {
            _moveBehaviour = GetComponent<MoveBehaviour>();
            _moveBehaviour.Init();
            _grenadeThrower = GetComponent<GrenadeThrower>();
            _fireBehaviour = GetComponent<FireBehaviour>();
            _damageTaker = GetComponent<DamageTaker>();
            EnemySensor = GetComponentInChildren<ISensor>();
            if (EnemySensor == null)
            {
                Debug.LogWarning("Enemy Sensor is null!!!");
            }
            _animator = GetComponentInChildren<Animator>();

            EnemySensor.Init();

            transform.localScale = Vector3.one * 1.2f;
        }

        public virtual void DropItem()
        {
            dispatcher.Dispatch(EnemyEvent.DropItem);
        }

        protected virtual IEnumerator Destroy()
        {
            // Death takes 2 s before the animation starts and 4 s more before cleanup, 6 s in all.
            // Without an Animation component the coroutine stops here and no cleanup happens.
            yield return new WaitForSeconds(2f);

            _animationParent = GetComponent<Animation>();
            if (_animationParent == null)
            {
                Debug.LogWarning("Destroy animation component is missing: " + gameObject.name);
                yield break;
            }
            _animationParent.Play();

            yield return new WaitForSeconds(4f);
            // Pooled enemies go back to their queue; all others go through Remove.
            if (IsTempEnemy)
            {
                Return(gameObject);
                yield break;
            }
            Remove();
        }

        public virtual void Remove()
        {
            // Dead reaches the mediator, which sends the drop before the object is deactivated.
            dispatcher.Dispatch(EnemyEvent.Dead);
            EnemyCursor cursor = GetComponentInChildren<EnemyCursor>();
            // The cursor is unparented so that deactivating the enemy does not hide it.
            if(cursor != null)
                cursor.transform.SetParent(null);
            gameObject.SetActive(false);
        }

        public virtual float FireSpeed
        {
            set
            {
                // FireSpeed and Health write straight to the components, while Damage only changes
                // the multiplier that the next SetWeapon reads.
                GetComponent<FireBehaviour>().FireSpeed = value;
            }
        }

        public virtual float Health
        {
            set
            {
                GetComponent<DamageTaker>().InitialHealth = value;
            }
        }

        public virtual float Damage
        {
            set
            {
                DamageMultiplier = value;
            }
        }

        public virtual string WeaponKey
        {
            get
            {
                return Weapon;
            }
            set
            {
                Weapon = value;
            }
        }

        public virtual EnemyType Type
        {
            get
            {
                return EnemyType.Soldier;
            }
        }

        public string Id => _id;

        public ISensor Sensor
        {
            get
            {
                return EnemySensor;
            }
            set
            {
                EnemySensor = value;
            }
        }

        public CollectibleType DropItemType
        {
            get
            {
                return _dropItemType;
            }
            set
            {
                _dropItemType = value;
            }
        }

        /// <summary>
        /// Explicit interface member that gives mediators the view's own dispatcher.
        /// </summary>
        IEventDispatcher IEnemy.dispatcher => base.dispatcher;

        public virtual EnemySuitType SuitType
        {
            get
            {
                EnemySuitType[] suits = new EnemySuitType[]
                {
                    EnemySuitType.Soldier1,
                    EnemySuitType.Soldier2,
                    EnemySuitType.Soldier3
                };
                // Picks one of three suits at random on every read, so repeated reads may differ;
                // the mediator reads it once when it registers.
                return suits[UnityEngine.Random.Range(0, suits.Length)];
            }
        }
    }
}
