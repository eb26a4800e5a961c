/*
 * Scene component for a computer-controlled trooper that configures its own move, fire, damage and
 * grenade behaviours and forwards orders to them. Setup must run in order: SetAbility before
 * SetWeapon, because the weapon stats are scaled by the ability values. Activate then installs the
 * real health and damage. Until Activate runs, health is a thousand times the armor and fire
 * damage is zero. Death is passed straight to the mediator's OnDead, while damage is dispatched on
 * the view's own dispatcher.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class NpcTrooper : EventView, IMortal
    {
        /// <summary>
        /// Defaults that the mediator uses to look up the character data, the weapon item and the
        /// skill level.
        /// </summary>
        public string CharacterKey = "char01";
        public string WeaponKey = "m16";
        public int Level = 3;

        public SkinnedMeshRenderer BodyModel;
        public MeshFilter HeadModel;
        public MeshFilter WeaponModel;

        private AbilityVo _abilityVo;
        private MoveBehaviour _moveBehaviour;
        private GrenadeThrower _grenadeThrower;
        private FireBehaviour _fireBehaviour;
        private DamageTaker _damageTaker;

        /// <summary>
        /// The real damage and health are held here between SetWeapon/SetAbility and Activate.
        /// </summary>
        private float _actualDamage;
        private float _actualHealth;

        public bool IsDead
        {
            get
            {
                // This returns false until SetAbility or Revive has fetched the DamageTaker.
                return _damageTaker != null && _damageTaker.IsDead;
            }
        }

        protected override void Start()
        {
            base.Start();
            _grenadeThrower = GetComponent<GrenadeThrower>();

            // Uses the same 1.2 scale that the team spawner gives player troopers.
            transform.localScale = Vector3.one*1.2f;
        }

        public void Heal(float health)
        {
            _damageTaker.Heal(health);
        }

        public void Revive()
        {
            // Components are fetched here only when _fireBehaviour is still unset, which means
            // SetWeapon has not yet run.
            if (_fireBehaviour == null)
            {
                _moveBehaviour = GetComponent<MoveBehaviour>();
                _damageTaker = GetComponent<DamageTaker>();
                _grenadeThrower = GetComponent<GrenadeThrower>();
                _fireBehaviour = GetComponent<FireBehaviour>();
            }
            GetComponentInChildren<Animator>().SetBool("Die", false);
            GetComponent<NavMeshAgent>().enabled = true;
            // NavMeshAgent angular speed is in degrees per second, so 1000 lets the trooper turn
            // almost instantly.
            GetComponent<NavMeshAgent>().angularSpeed = 1000;
            GetComponent<Collider>().enabled = true;
            _damageTaker.Revert();
            _fireBehaviour.Alive();
        }

        public void Heal()
        {
            // Heals by the Armor ability value, which is the same value Activate installs as
            // health.
            _damageTaker.Heal(_abilityVo.Armor);
        }

        public void Throw(Vector3 target)
        {
            // The grenade thrower is optional, so a trooper without one simply ignores throw
            // orders.
            if (_grenadeThrower != null)
            {
                _grenadeThrower.Throw(target, false);
            }
        }

        public void Move(Vector3 target)
        {
            // Move and Stop need the DamageTaker from SetAbility and do nothing once the trooper
            // is dead.
            if (_damageTaker.IsDead)
            {
                return;
            }
            _moveBehaviour.Move(target);
        }

        public void Stop()
        {
            if (_damageTaker.IsDead)
            {
                return;
            }
            _moveBehaviour.Stop();
        }

        public void Fire(Transform target)
        {
            // There is no death check here; the mediator checks IsDead before calling.
            _fireBehaviour.Fire(target);
        }

        public void Dead(bool isBullet = false)
        {
            gameObject.GetComponent<NpcTrooperMediator>().OnDead();
        }

        public void Damaged()
        {
            dispatcher.Dispatch(TrooperMediatorEvent.Damage);
        }

        public void SetWeapon(ItemVo weapon)
        {
            _moveBehaviour = GetComponent<MoveBehaviour>();
            // Movement speed comes directly from the Speed ability value.
            _moveBehaviour.AgentSpeed = _abilityVo.Speed;

            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            // Range, damage and accuracy are the weapon value times the matching ability. For
            // example, a weapon range of 10 with a MetaRange of 1.5 gives an attack range of 15.
            _fireBehaviour.AttackRange = weapon.Range * _abilityVo.MetaRange;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.SkillType = weapon.SkillType;
            _actualDamage = weapon.Damage * _abilityVo.Attack;
            // The troopers deal no damage until Activate copies _actualDamage in.
            _fireBehaviour.Damage = 0;
            _fireBehaviour.Accuracy = weapon.Accuracy * _abilityVo.Accuracy;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            WeaponModel.sharedMesh = weapon.Asset.Model;

            // Attaches the muzzle effect to the weapon model at a small local offset, so it
            // follows the gun.
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0f, 0f);
        }

        public void SetAbility(AbilityVo abilityVo)
        {
            _damageTaker = GetComponent<DamageTaker>();
            _abilityVo = abilityVo;
            _actualHealth = _abilityVo.Armor;
            // For example, an Armor value of 100 gives 100000 starting health until Activate
            // resets it to 100.
            _damageTaker.InitialHealth = _abilityVo.Armor * 1000;
        }

        public void Activate()
        {
            _damageTaker.InitialHealth = _actualHealth;
            _fireBehaviour.Damage = _actualDamage;
        }

        public void Greet()
        {
            _moveBehaviour.Greet();
        }

        public void SetSuit(TrooperSuitVo trooperSuitVo)
        {
            BodyModel.sharedMesh = trooperSuitVo.Model;
            BodyModel.sharedMaterial = trooperSuitVo.Material;
        }

        public void SetHead(Mesh assetHeadModel)
        {
            HeadModel.sharedMesh = assetHeadModel;
        }
    }
}
