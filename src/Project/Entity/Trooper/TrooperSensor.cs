/*
 * Enemies are collected into a list as they enter the trigger and removed as they leave. A
 * coroutine polls that list on a fixed wait, prunes destroyed, inactive or dead entries, and
 * passes the nearest one's transform to the FireBehaviour found on a parent. StartThink and
 * StopThink switch the loop through a shared stopped flag and the stored coroutine handle.
 * OnDeadTrooper also empties the list and disables the collider, so no new enemies are collected.
 * Calling StopThink before Start keeps Start from launching the loop.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Trooper
{
    /// <summary>
    /// Trigger sphere of a soldier that is not the captain: every Intelligence seconds it fires
    /// at the nearest living enemy that has entered the sphere.
    /// </summary>
    [RequireComponent(typeof(SphereCollider))]
    public class TrooperSensor : MonoBehaviour
    {
        /// <summary>
        /// This is read only when a Think loop begins, so a change takes effect at the next fresh
        /// loop, not the running one.
        /// </summary>
        public float Intelligence = 0.5f;

        private readonly List<GameObject> _enemyList = new List<GameObject>();
        private FireBehaviour _fireBehaviour;
        private DamageTaker _damageTaker;
        private Coroutine _think;
        /// <summary>
        /// Set by StopThink and checked in Start, so a sensor stopped before its first frame never
        /// begins thinking.
        /// </summary>
        private bool _stopped;

        [UsedImplicitly]
        private void Start()
        {
            _fireBehaviour = GetComponentInParent<FireBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            if (!_stopped)
                StartThink();
        }

        public void StartThink()
        {
            _stopped = false;
            GetComponent<SphereCollider>().enabled = true;
            // The handle check stops a second call from running two loops that would fire twice
            // per interval.
            if (_think == null)
                _think = StartCoroutine(Think());
        }

        public void StopThink()
        {
            _stopped = true;
            if (_think != null)
                StopCoroutine(_think);
            // StopCoroutine skips the loop's own cleanup, so the handle is cleared here to let a
            // later StartThink start again.
            _think = null;
        }

        public void OnDeadTrooper()
        {
            StopThink();
            _enemyList.Clear();
            GetComponent<SphereCollider>().enabled = false;
        }

        private IEnumerator Think()
        {
            var wait = new WaitForSeconds(Intelligence);
            while (!_stopped)
            {
                // The loop ends by itself once its owner is dead, then clears its handle.
                if (_damageTaker != null && _damageTaker.IsDead)
                    break;
                var target = FindClosestEnemy();
                if (target != null && _fireBehaviour != null)
                    _fireBehaviour.Fire(target.transform);
                yield return wait;
            }
            _think = null;
        }

        /// <summary>
        /// Drops enemies that are gone or dead, then returns the nearest of the rest, or null.
        /// </summary>
        private GameObject FindClosestEnemy()
        {
            // The null test uses Unity's check, so destroyed enemies are dropped too.
            _enemyList.RemoveAll(enemy => enemy == null || !enemy.activeInHierarchy || IsDead(enemy));
            GameObject closest = null;
            var closestDistance = float.MaxValue;
            foreach (var enemy in _enemyList)
            {
                var distance = Vector3.Distance(transform.position, enemy.transform.position);
                if (distance < closestDistance)
                {
                    closest = enemy;
                    closestDistance = distance;
                }
            }
            return closest;
        }

        private static bool IsDead(GameObject enemy)
        {
            var damageTaker = enemy.GetComponent<DamageTaker>();
            return damageTaker != null && damageTaker.IsDead;
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // Contains keeps one entry per enemy even if it has several colliders or re-enters.
            if (other.tag == GameTag.Enemy && !_enemyList.Contains(other.gameObject))
                _enemyList.Add(other.gameObject);
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            _enemyList.Remove(other.gameObject);
        }
    }
}
