/*
 * Gives a hostage a simple follow behaviour. The trigger collider collects trooper objects that
 * enter it and skips any that carry a Hostage component. Nothing runs until StartThinking is
 * called. After that, Think repeats every Intelligence seconds: it drops dead or destroyed
 * troopers, picks the nearest one left and moves toward it while it is farther than KeepRange.y.
 * The loop ends once this object's own DamageTaker reports that it is dead.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using JetBrains.Annotations;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageSensor : MonoBehaviour
    {
        /// <summary>
        /// This is the number of seconds between think cycles. A lower value makes the hostage
        /// react sooner.
        /// </summary>
        public float Intelligence = 1.5f;
        /// <summary>
        /// Only y is read. It is the distance beyond which the hostage starts following its target.
        /// </summary>
        public Vector2 KeepRange = new Vector2(3, 6);
        private float WanderRadius;
        
        private List<GameObject> _trooperList;
        private GameObject _target;
        private MoveBehaviour _moveBehaviour;
        private DamageTaker _damageTaker;
        private bool _move;
        [UsedImplicitly]
        private void Start()
        {
            _trooperList = new List<GameObject>();
            _moveBehaviour = GetComponentInParent<MoveBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            _deadList = new List<GameObject>();
            // This is the search radius that NavMove uses when it looks for a navmesh point near
            // the target.
            WanderRadius = 50f;
        }

        /// <summary>
        /// Does a linear scan for the trooper nearest to this object. _target is cleared first, so
        /// it stays null when the list is empty.
        /// </summary>
        private void FindClosestTrooper()
        {
            var closestDistance = float.MaxValue;
            _target = null;
            for (int i = 0; i < _trooperList.Count; i++)
            {
                var dist = Vector3.Distance(transform.position, _trooperList[i].transform.position);
                if (closestDistance > dist)
                {
                    _target = _trooperList[i];
                    closestDistance = dist;
                }
            }
        }

        /// <summary>
        /// Each cycle waits first and then acts. Instead of looping, it starts a fresh Think
        /// coroutine, and the chain stops at the first cycle that finds this object dead.
        /// </summary>
        private IEnumerator Think()
        {
            yield return new WaitForSeconds(Intelligence);
            if (_damageTaker.IsDead)
            {
                yield break;
            }
            // Dead troopers are removed before the nearest one is chosen, so a dead trooper is
            // never followed.
            CheckTrooperHealth();
            FindClosestTrooper();
            KeepDistance();
            StartCoroutine(Think());
        }

        private List<GameObject>  _deadList ;
        private void CheckTrooperHealth()
        {
            // _deadList is reused on every cycle to avoid a new allocation. Removal waits until
            // after the scan so that _trooperList is not changed while it is being indexed.
            _deadList.Clear();
            for (int i = 0; i < _trooperList.Count; i++)
            {
                GameObject go = _trooperList[i];
                // Unity's equality operator reports destroyed GameObjects as null, so troopers
                // destroyed since they entered are dropped here too.
                if (go == null)
                {
                    _deadList.Add(go);
                    continue;
                }

                var target = go.GetComponent<DamageTaker>();
                // Troopers without a DamageTaker can never count as dead, so they are kept.
                if (target == null)
                {
                    continue;
                }
                if (target.IsDead)
                {
                    _deadList.Add(go);
                }
            }
            
            for(int i = 0; i < _deadList.Count; i++)
            {
                GameObject go = _deadList[i];
                _trooperList.Remove(go);
            }
        }
        private void KeepDistance()
        {
            if (_target != null)
            {
                var  distance = Vector3.Distance(transform.position, _target.transform.position);
                // If a trooper is 10 units away and KeepRange.y is 6, the hostage heads for the
                // navmesh point nearest that trooper. At 4 units it is told to move to its own
                // position, which holds it in place.
                if (distance > KeepRange.y)
                    _moveBehaviour.Move(NavMove(_target.transform.position, WanderRadius, -1));
                else if(!_move)
                    _moveBehaviour.Move(transform.position);
                else
                {
                    _moveBehaviour.Move(transform.position * Time.deltaTime);
                    _move = false;
                }
            }
        }
        
        /// <summary>
        /// NavMesh.SamplePosition looks for the navmesh point nearest to origin within dist. A
        /// layermask of -1 includes every area.
        /// </summary>
        public static Vector3 NavMove(Vector3 origin, float dist, int layermask) {
            UnityEngine.AI.NavMeshHit navHit;

            UnityEngine.AI.NavMesh.SamplePosition (origin, out navHit, dist, layermask);

            return navHit.position;
        }
        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == Enums.GameTag.Trooper)
            {
                // Troopers that are also hostages are not added, so a hostage never follows
                // another hostage.
                if (other.gameObject.GetComponent<Hostage>() == null)
                {
                    _trooperList.Add(other.gameObject);
                }
            }
        }

        /// <summary>
        /// This must be called from outside, because Start only sets up the lists and components
        /// and does not start thinking.
        /// </summary>
        public void StartThinking()
        {
            StartCoroutine(Think());
        }
    }
}
