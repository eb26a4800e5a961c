/*
 * Runs one enemy spawn point on a timer that schedules itself again. Spawn either sets up an enemy
 * or starts WaitForSpawn, which waits a random real-time delay and then calls Spawn again.
 * _coroutin holds the single pending wait, so each new schedule replaces the last. Spawning gates
 * the whole loop and is switched from outside or by Dead. IsPause, or ten enemies under the
 * manager, holds spawning back without ending the loop. A trooper entering the trigger queues
 * three extra delayed spawns. Spawned enemies take their health, speed, damage, fire rate and
 * weapon from Vo and Weapon.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using Assets.Scripts.Project.Entity.Enemy.Manager;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    public class InfiniteEnemyBase : EventView, IMortal
    {
        public Transform Door;
        /// <summary>
        /// Gates Spawn and WaitForSpawn: while it is false, both return at once, so a pending wait
        /// ends without spawning.
        /// </summary>
        [HideInInspector]
        public bool Spawning;
        private int _currentCount;
        public List<GameObject> Targets;
        /// <summary>
        /// Set by the first Spawn that passes the Spawning check, so the Wake event is dispatched
        /// once.
        /// </summary>
        private bool _isWake;
        /// <summary>
        /// Set by the trooper trigger and by the mediator's pause events; while it is true, Spawn
        /// only schedules another wait.
        /// </summary>
        [HideInInspector]
        public bool IsPause;
        /// <summary>
        /// Handle of the pending WaitForSpawn. Every exit path of Spawn stops it before starting a
        /// new one, so at most one wait is queued through it.
        /// </summary>
        private Coroutine _coroutin;
        public string WeaponKey;
        public InfiniteEnemyBaseVo Vo;
        public ItemVo Weapon;

        #region UnityEvents

        protected override void Start()
        {
            base.Start();
            _currentCount = 0;
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Trooper"))
                return;

            // Pauses the regular loop and queues three spawns staggered over 3–6 real-time
            // seconds. CustomSpawn does not consult IsPause, so these run even while the trooper
            // stays inside.
            IsPause = true;
            StartCoroutine(CustomSpawn(Random.Range(3f, 4f)));
            StartCoroutine(CustomSpawn(Random.Range(4f, 5f)));
            StartCoroutine(CustomSpawn(Random.Range(5f, 6f)));
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Trooper"))
                return;

            // Lifts the pause and spawns straight away instead of waiting out the pending timer,
            // which Spawn then replaces.
            IsPause = false;
            Spawn();
        }

        private void OnTriggerStay(Collider other)
        {
            if (!other.CompareTag("Trooper"))
                return;

            // Re-applied on every physics step the trooper stays inside, so a Resume event cannot
            // unpause the base while a trooper is present.
            IsPause = true;
        }

        #endregion UnityEvents

        private void EnemyBaseLevelUp()
        {
            // Raises Vo permanently by its increments; for example, health 100 with increment 10
            // becomes 110. SpawnTime, speed and fire speed stay unchanged.
            if (Vo.DontIncrement)
                return;

            Vo.EnemyHealth += Vo.EnemyHealthIncrement;
            Vo.DamageMultiplier += Vo.DamageMultiplierIncrement;
        }

        private IEnumerator CustomSpawn(float time)
        {
            yield return new WaitForSecondsRealtime(time);

            var enemy = GetEnemy();
            if (enemy == null)
                yield break;

            SetupEnemy(enemy);
            _currentCount++;
            dispatcher.Dispatch(InfiniteEnemyBaseEvent.Spawn);
        }

        private float _waitTime;

        private IEnumerator WaitForSpawn(bool startLoop)
        {
            if (!this.Spawning)
                yield break;

            // A SpawnTime under 0.01 counts as unset and falls back to 5–10 s. Otherwise the wait
            // lies between SpawnTime and twice it; for example, 4 gives 4–8 s. Real-time waits
            // ignore Time.timeScale.
            if (this.Vo.SpawnTime < 0.01f)
                _waitTime = Random.Range(5f, 10f);
            else
                _waitTime = Random.Range(this.Vo.SpawnTime, this.Vo.SpawnTime * 2);

            yield return new WaitForSecondsRealtime(_waitTime);
            Spawn();
        }

        public void Spawn(bool startLoop = true)
        {
            if (!this.Spawning)
                return;

            if (!_isWake)
            {
                dispatcher.Dispatch(InfiniteEnemyBaseEvent.Wake);
                _isWake = true;
            }

            // Ten enemies under the manager, or a pause, defers spawning: only a fresh wait is
            // scheduled.
            if (gameObject.GetComponentInParent<EnemyManager>().EnemyCount >= 10 || IsPause)
            {
                if (_coroutin != null)
                    StopCoroutine(_coroutin);

                _coroutin = StartCoroutine(WaitForSpawn(startLoop));
                return;
            }

            var enemy = GetEnemy();
            if (enemy == null)
            {
                if (_coroutin != null)
                    StopCoroutine(_coroutin);

                _coroutin = StartCoroutine(WaitForSpawn(startLoop));
                return;
            }

            dispatcher.Dispatch(InfiniteEnemyBaseEvent.Spawn);

            SetupEnemy(enemy);
            _currentCount++;

            if (_coroutin != null)
                StopCoroutine(_coroutin);

            _coroutin = StartCoroutine(WaitForSpawn(startLoop));
        }

        private void SetupEnemy(GameObject enemy)
        {
            // Reparents the enemy beside the base, copies Vo's values into the enemy's components,
            // then activates and wakes it. The enemy needs DamageTaker, MoveBehaviour and
            // Imp.Enemy components, plus an ISensor in its children.
            enemy.transform.SetParent(transform.parent);
            enemy.GetComponent<DamageTaker>().InitialHealth = this.Vo.EnemyHealth;
            enemy.GetComponent<MoveBehaviour>().AgentSpeed = this.Vo.EnemySpeed;
            enemy.SetActive(true);
            enemy.GetComponent<Imp.Enemy>().Wake();
            enemy.GetComponent<Imp.Enemy>().DamageMultiplier = this.Vo.DamageMultiplier;
            enemy.GetComponent<Imp.Enemy>().FireSpeed = this.Vo.FireSpeed;
            enemy.GetComponent<Imp.Enemy>().SetWeapon(this.Weapon);
            var sensor = enemy.GetComponentInChildren<ISensor>();
            sensor.Activate();
            sensor.Targets = this.Targets;
        }

        private GameObject GetEnemy()
        {
            EnemyBaseLevelUp();
            return null;
        }

        private Transform GetTarget()
        {
            var target = Targets[Random.Range(0,Targets.Count-1)].transform;

            if (target != null)
                return target.transform;

            Debug.LogWarning("Enemy Base target transform not set!");
            return gameObject.transform;
        }
        
        public void Dead(bool isBullet = false)
        {
            // Dying only stops spawning; from now on, Spawn and any pending WaitForSpawn return
            // early.
            Spawning = false;
        }

        public void Damaged()
        {
        }
    }
}
