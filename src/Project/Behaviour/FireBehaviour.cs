/*
 * Fires bursts of bullets through Bullet.Get, either at a target Transform or along the player's
 * aim stick, as coroutines that space shots by AttackSpeed. State acts as a lock: each entry point
 * returns while it is Firing, and the coroutines' exit paths set it back to Normal. A coroutine
 * exits after a full burst, on lost line of sight, on a released stick, or when the character is
 * dead. While firing, the NavMeshAgent's angularSpeed is set to 0, and it is restored to 1000
 * afterwards. Death arrives through the IMortal Dead method, which only sets a flag; the
 * coroutines check it through DeadInner at each resume point.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using Object = System.Object;

namespace Assets.Scripts.Project.Behaviour 
{
    public class FireBehaviour : EventView, IMortal
    {
        /// <summary>
        /// Bullets start at this transform and take their direction from its rotation.
        /// </summary>
        public Transform GunPoint;
        [HideInInspector]
        public SkillType SkillType;
        /// <summary>
        /// Number of shots per burst.
        /// </summary>
        public int AttackCount = 3;
        public float AttackRange = 5f;
        public float AttackSpeed = .2f;
        /// <summary>
        /// Half-width of the random yaw spread in degrees; 6 puts each shot anywhere from -6 to +6
        /// degrees.
        /// </summary>
        public float Accuracy = 6f;
        public float Damage = 2f;
        /// <summary>
        /// Delay before joystick bursts start, and the cool-down after any burst; joystick bursts
        /// add AttackSpeed to the cool-down.
        /// </summary>
        public float FireSpeed = 0.1f;
        public string ClipName;

        private Animator _animator;
        private JoystickBehaviour _joystickBehaviour;

        /// <summary>
        /// Maps this GameObject's tag to a bullet type. A tag other than "Trooper" or
        /// "EnemyTrooper" makes the lookup in each shot throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, BulletType> _typeMap;
        private bool _dead;
        private Vector3 _direction;

        public GameObject FireEffect;
        private NavMeshAgent _agent;

        public FireBehaviourState State;

        protected override void Start()
        {
            base.Start();
            _agent = GetComponent<NavMeshAgent>();
            State = FireBehaviourState.Normal;
            _typeMap = new Dictionary<string, BulletType>
            {
                {"Trooper", BulletType.Trooper},
                {"EnemyTrooper", BulletType.Enemy},
            };
            _animator = GetComponentInChildren<Animator>();
            _joystickBehaviour = GetComponent<JoystickBehaviour>();
        }

        public void Fire(Transform target)
        {
            // Calls made while a burst runs are ignored, so per-frame callers do not stack
            // coroutines.
            if(State == FireBehaviourState.Firing)
                return;
            if (target == null)
                return;

            StartCoroutine(FireToTarget(target));
        }

        private IEnumerator FireToTarget(Transform target)
        {
            if(DeadInner())
                yield break;

            if (!CheckActive(target))
                yield break;

            // The aim point is 2 units above the target's origin, taken relative to the gun point.
            // This first rotation only turns the body in yaw, before any shot.
            _direction = target.position;
            _direction.y += 2f;
            _direction -= GunPoint.position;

            var lookRotation = Quaternion.LookRotation(_direction);
            transform.rotation = Quaternion.Euler(0, lookRotation.eulerAngles.y, 0);
            _animator.SetBool("Shoot", true);
            State = FireBehaviourState.Firing;
            // Created once and reused for every shot of the burst.
            var attackSpeedForSeconds = new WaitForSeconds(AttackSpeed);
            for (int i = 0; i < AttackCount; i++)
            {
                if (DeadInner())
                    yield break;

                if (!CheckActive(target))
                {
                    _animator.SetBool("Shoot", false);
                    if(_agent != null)
                        _agent.angularSpeed = 1000f;
                    State = FireBehaviourState.Normal;
                    yield break;
                }

                _direction = target.position;
                _direction.y += 2f;
                _direction -= GunPoint.position;
                // Rotates the normalised aim direction by a random yaw within ±Accuracy. The body
                // follows only the yaw, while the gun point takes the full rotation including
                // pitch.
                _direction = Quaternion.Euler(0, Random.Range(-Accuracy, Accuracy), 0) * _direction.normalized;
                lookRotation = Quaternion.LookRotation(_direction);
                transform.rotation = Quaternion.Euler(0, lookRotation.eulerAngles.y, 0);
                GunPoint.rotation = lookRotation;

                // Stopping before playing restarts the muzzle effect on every shot, even if the
                // previous one is still running.
                FireEffect.GetComponent<ParticleSystem>().Stop();
                FireEffect.GetComponent<ParticleSystem>().Play();

                Bullet.Get(GunPoint, Damage, AttackRange, 40f, _typeMap[gameObject.tag], ClipName, SkillType);

                yield return attackSpeedForSeconds;
            }
            _animator.SetBool("Shoot", false);
            yield return new WaitForSeconds(FireSpeed);
            if (_agent != null)
                _agent.angularSpeed = 1000f;
            State = FireBehaviourState.Normal;
        }

        /// <summary>
        /// Line-of-sight test: casts up to 1000 units from 2 units above the gun point toward 2
        /// units above the target, against five layers. It returns true only if the first hit is on
        /// the EnemyCollider, Trooper or Enemy layer, so Ground or Other geometry in between blocks
        /// the shot. Any character on those layers passes, not only the target. It also sets State
        /// and angularSpeed to match the result, except for a null target, which leaves State
        /// unchanged.
        /// </summary>
        private bool CheckActive(Transform target)
        {
            if (target == null)
            {
                if (_agent != null)
                    _agent.angularSpeed = 1000f;
                return false;
            }

            RaycastHit hit;
            Vector3 origin = GunPoint.position;
            origin.y += 2f;
            Vector3 targetPos = target.position;
            targetPos.y += 2f;
            var mask = LayerMask.GetMask("EnemyCollider", "Trooper", "Other", "Ground", "Enemy");

            var ray = new Ray(origin, targetPos - origin);
            if (Physics.Raycast(ray, out hit, 1000f, mask))
            {
                if (hit.transform.gameObject.layer == LayerMask.NameToLayer("EnemyCollider") ||
                    hit.transform.gameObject.layer == LayerMask.NameToLayer("Trooper") ||
                    hit.transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    if (_agent != null)
                        _agent.angularSpeed = 0f;
                    State = FireBehaviourState.Firing;
                    return true;
                }
            }
            State = FireBehaviourState.Normal;
            if (_agent != null)
                _agent.angularSpeed = 1000f;
            return false;
        }

        #region JOYSTICK
        /// <summary>
        /// Starts a stick-directed burst unless one is running. The agent's turning is stopped
        /// because JoystickBehaviour.Look sets the body's yaw itself.
        /// </summary>
        public void JoystickFire()
        {
            if (State == FireBehaviourState.Firing)
                return;

            StartCoroutine(FireToDirection());
            State = FireBehaviourState.Firing;
            if (_agent != null)
                _agent.angularSpeed = 0f;
        }

        private IEnumerator FireToDirection()
        {
            if (DeadInner())
                yield break;

            yield return new WaitForSeconds(FireSpeed);

            _animator.SetBool("Shoot", true);

            if (DeadInner())
                yield break;

            if (CheckJoystickFire())
            {
                State = FireBehaviourState.Normal;
                if (_agent != null)
                    _agent.angularSpeed = 1000f;
                _animator.SetBool("Shoot", false);
                yield break;
            }

            for (int i = 0; i < AttackCount; i++)
            {
                // The spread is applied as the gun point's local yaw, so shots follow the body's
                // current facing rather than a target.
                GunPoint.localEulerAngles = new Vector3(0, Random.Range(-Accuracy, Accuracy), 0);
                FireEffect.GetComponent<ParticleSystem>().Stop();
                FireEffect.GetComponent<ParticleSystem>().Play();

                Bullet.Get(GunPoint, Damage, AttackRange, 40f, _typeMap[gameObject.tag], ClipName, SkillType);
                
                yield return new WaitForSeconds(AttackSpeed);

                if (DeadInner())
                    yield break;

                if (CheckJoystickFire())
                {
                    State = FireBehaviourState.Normal;
                    if (_agent != null)
                        _agent.angularSpeed = 1000f;
                    _animator.SetBool("Shoot", false);
                    yield break;
                }
            }
            _animator.SetBool("Shoot", false);
            // Cool-down is FireSpeed plus AttackSpeed; with the defaults, 0.1 + 0.2 = 0.3 seconds
            // pass before another joystick burst can start.
            yield return new WaitForSeconds(FireSpeed+AttackSpeed);
            if (_agent != null)
                _agent.angularSpeed = 1000f;
            State = FireBehaviourState.Normal;
        }

        /// <summary>
        /// True means stop: the aim stick's length is 0.7 or less.
        /// </summary>
        private bool CheckJoystickFire()
        {
            return !(_joystickBehaviour.LookVector.magnitude > 0.7f);
        }
        #endregion

        /// <summary>
        /// On death, clears the Shoot flag, sets Die, and frees State so the calling coroutine can
        /// exit.
        /// </summary>
        private bool DeadInner()
        {
            if (_dead)
            {
                State = FireBehaviourState.Normal;
                _animator.SetBool("Shoot", false);
                _animator.SetBool("Die", true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A running burst stops at its next DeadInner check rather than at once.
        /// </summary>
        public void Dead(bool isBullet = false)
        {
            _dead = true;
        }

        public void Alive()
        {
            _dead = false;
            State = FireBehaviourState.Normal;
        }

        public void Damaged()
        {
        }

        #region JOYSTICK-START
        /// <summary>
        /// Same burst as JoystickFire, but the stick is not checked between shots, so it fires all
        /// AttackCount shots unless the character dies.
        /// </summary>
        public void JoystickStartFire()
        {
            if (State == FireBehaviourState.Firing)
                return;

            StartCoroutine(StartJoyStickFire());
            State = FireBehaviourState.Firing;
            if (_agent != null)
                _agent.angularSpeed = 0f;
        }

        private IEnumerator StartJoyStickFire()
        {
            if (DeadInner())
                yield break;

            yield return new WaitForSeconds(FireSpeed);

            _animator.SetBool("Shoot", true);

            if (DeadInner())
                yield break;

            for (int i = 0; i < AttackCount; i++)
            {
                GunPoint.localEulerAngles = new Vector3(0, Random.Range(-Accuracy, Accuracy), 0);
                FireEffect.GetComponent<ParticleSystem>().Stop();
                FireEffect.GetComponent<ParticleSystem>().Play();

                Bullet.Get(GunPoint, Damage, AttackRange, 40f, _typeMap[gameObject.tag], ClipName, SkillType);

                yield return new WaitForSeconds(AttackSpeed);

                if (DeadInner())
                    yield break;
            }
            _animator.SetBool("Shoot", false);
            yield return new WaitForSeconds(FireSpeed + AttackSpeed);
            if (_agent != null)
                _agent.angularSpeed = 1000f;
            State = FireBehaviourState.Normal;
        }
        #endregion

    }
}
