/*
 * Stationary sniper: it ignores Move and TurnBack and keeps the Captain1 suit. On wake it resets
 * health and fire, takes a random yaw at its parent's origin and sets the lying pose.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Model.Item;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class Sniper : Enemy
    {
        /// <summary>
        /// Serialized choice of pose, copied to the animator's Lay bool on every Wake.
        /// </summary>
        public bool Laying;
        
        public override void Wake()
        {
            _grenadeThrower = GetComponent<GrenadeThrower>();
            _fireBehaviour = GetComponent<FireBehaviour>();
            _damageTaker = GetComponent<DamageTaker>();
            Sensor = GetComponentInChildren<ISensor>();
            _animator = GetComponentInChildren<Animator>();

            Sensor.Init();

            transform.localScale = Vector3.one * 1.2f;
            _damageTaker.Revert();
            _fireBehaviour.Alive();
            transform.localRotation = Quaternion.Euler(0, Random.value * 360, 0);
            // Because the sniper sits at its parent's origin, the parent decides where it stands.
            transform.localPosition = Vector3.zero;
            _animator.SetBool("Lay", Laying);
        }

        public override void Move(Vector3 target)
        {
            // do nothing
        }

        public override void TurnBack()
        {
            // do nothing
        }

        public override EnemyType Type
        {
            get { return EnemyType.Sniper; }
        }

        public override EnemySuitType SuitType
        {
            get
            {
                return EnemySuitType.Captain1;
            }
        }
    }
}
