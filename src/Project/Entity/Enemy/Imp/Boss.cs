/*
 * Boss enemy: it marks its damage taker as a boss on wake, equips its weapon with doubled range
 * and takes its suit from a serialized field.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Model.Item;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class Boss : Enemy
    {
        public EnemySuitType _suitType;

        public override void Wake()
        {
            base.Wake();
            // base.Wake assigns _damageTaker, so the flag has to be set after that call.
            _damageTaker.IsBoss = true;
        }

        public override void Remove()
        {
            // The cursor is unparented first so that Destroy does not take it along with the boss.
            EnemyCursor cursor = GetComponentInChildren<EnemyCursor>();
            if (cursor != null)
                cursor.transform.SetParent(null);
            Destroy(gameObject);
        }

        public override void SetWeapon(ItemVo weapon)
        {
            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            // Range is doubled, so 25 becomes 50. Unlike the base version, this leaves WeaponKey
            // and Accuracy untouched.
            _fireBehaviour.AttackRange = weapon.Range * 2;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.Damage = weapon.Damage * DamageMultiplier;
            _fireBehaviour.SkillType = weapon.SkillType;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            WeaponModel.sharedMesh = weapon.Asset.Model;
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0, 0);
        }

        public override EnemyType Type
        {
            get { return EnemyType.Boss; }
        }

        public override EnemySuitType SuitType
        {
            get
            {
                return _suitType;
            }
        }
    }
}
