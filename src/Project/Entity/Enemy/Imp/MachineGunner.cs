/*
 * Stationary machine-gun enemy: it ignores Move and TurnBack, equips weapons with longer range and
 * fixed accuracy, and on wake takes a random facing at its parent's origin. Its death coroutine
 * uses the base timing, but for enemies not taken from the pool it detaches the wall bags and
 * cursor and then destroys the object.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Model.Item;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class MachineGunner : Enemy
    {
        public Transform Wallbags;

        protected override IEnumerator Destroy()
        {
            yield return new WaitForSeconds(2f);

            _animationParent = GetComponent<Animation>();
            if (_animationParent == null)
            {
                Debug.LogWarning("Destroy animation component is missing: " + gameObject.name);
                yield break;
            }
            _animationParent.Play();

            yield return new WaitForSeconds(4f);
            if (IsTempEnemy)
            {
                Return(gameObject);
                yield break;
            }
            // Dead is dispatched before Destroy so the mediator can still send drops. Wallbags
            // must be assigned for this step to run.
            dispatcher.Dispatch(EnemyEvent.Dead);
            Wallbags.SetParent(null);
            // The cursor here is the child named "enemy".
            Transform cursor = transform.Find("enemy");
            if (cursor != null)
                cursor.SetParent(null);
            Destroy(gameObject);
        }

        /// <summary>
        /// Unlike the base Wake, no MoveBehaviour is fetched or initialised, and health and fire
        /// are both reset here.
        /// </summary>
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
            // Yaw is random between 0 and 360 degrees.
            transform.localRotation = Quaternion.Euler(0, Random.value * 360, 0);
            transform.localPosition = Vector3.zero;
        }

        public override void SetWeapon(ItemVo weapon)
        {
            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            // Range grows by half, so 20 becomes 30. WeaponKey and the weapon mesh are left as
            // they were.
            _fireBehaviour.AttackRange = weapon.Range * 1.5f;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.Damage = weapon.Damage * DamageMultiplier;
            _fireBehaviour.SkillType = weapon.SkillType;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            _fireBehaviour.Accuracy = 10f;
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
            get { return EnemyType.MachineGunner; }
        }

        public override EnemySuitType SuitType
        {
            get
            {
                return EnemySuitType.Captain2;
            }
        }
    }
}
