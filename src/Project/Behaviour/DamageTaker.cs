/*
 * Keeps a character's health, applies damage and healing, and runs the death sequence. Start
 * caches sibling, child and parent components. Damage subtracts health, alerts the enemy sensor,
 * clamps health at zero and updates the health bar as a 0–1 fraction. It then notifies every
 * IMortal on the same object and calls Dead once health is near zero. Dead sets IsDead, tells the
 * IMortal components, grows and detaches the blood decal, and disables the shadow, agent and
 * collider. Revert restores health and re-enables the collider and shadow.
 */
using System;
using DG.Tweening;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using Assets.Scripts.Project.Entity.Enemy.Sensor;
using Assets.Scripts.Project.Entity.Trooper;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using Object = System.Object;

namespace Assets.Scripts.Project.Behaviour 
{
    public class DamageTaker : EventView
    {
        private HealthBarView _healthBar;
        private float _currentHealth;
        /// <summary>
        /// Setting InitialHealth also refills current health; writing this field directly does not.
        /// </summary>
        public float _initialHealth = 100f;

        public bool IsDead;
        private NavMeshAgent _agent;
        private Animator _animator;

        public ShadowProjector Blood;

        public bool IsBoss;

        public bool GodMod;

        private ShadowProjector _shadowProjector;
        private Collider _collider;
        private EnemySensor _enemySensor;
        private Enemy _enemy;
        /// <summary>
        /// IMortal components on this same GameObject only, not its children, collected once in
        /// Start.
        /// </summary>
        private IMortal[] _deadList;

        protected override void Start()
        {
            base.Start();
            _healthBar = GetComponentInChildren<HealthBarView>();
            _currentHealth = _initialHealth;
            _agent = GetComponent<NavMeshAgent>();
            _animator = GetComponentInChildren<Animator>();
            _shadowProjector = GetComponent<ShadowProjector>();
            _collider = GetComponent<Collider>();
            _enemySensor = GetComponentInChildren<EnemySensor>();
            _enemy = GetComponentInParent<Enemy>();
            _deadList = GetComponents<IMortal>();
        }

        public float Health
        {
            get { return _currentHealth; }
            set { _currentHealth = value; }
        }

        public float InitialHealth 
        {
            get { return _initialHealth; }
            set
            {
                _initialHealth = value; 
                _currentHealth = _initialHealth;
            }
        }

        /// <summary>
        /// GodMod ignores all damage; bosses turn it on themselves once they drop below the
        /// threshold. The dead take none either, so a second hit does not die again.
        /// </summary>
        public void Damage(float damage, bool isBullet = false)
        {
            if (GodMod || IsDead)
                return;

            _currentHealth -= damage;

            if (_enemySensor != null)
                _enemySensor.Alert(false);

            // Example: a boss at 200 taking 60 drops to 140, below 150, so health becomes 30,
            // GodMod turns on and the item drops. The health bar and IMortal listeners are not
            // updated for this hit, and every later Damage call returns early while GodMod stays
            // true.
            if (IsBoss && _currentHealth < 150f)
            {
                GodMod = true;
                _currentHealth = 30f;

                if(_enemy!=null)
                    _enemy.DropItem();

                return;
            }
            
            // The clamp lets the near-zero test below catch overkill: 5 health minus 20 damage
            // becomes 0 and triggers Dead.
            if(_currentHealth < 0f)
                _currentHealth = 0f;

            if (_healthBar != null)
                _healthBar.Health = _currentHealth / _initialHealth;

            foreach (var item in _deadList)
            {
                item.Damaged();
            }

            // Uses a 0.1 tolerance rather than exact zero, so any remaining health under 0.1
            // counts as death; for example, 0.05 left still calls Dead.
            if (Math.Abs(_currentHealth) < 0.1f)
                Dead(isBullet);
        }

        /// <summary>
        /// Resets the blood decal to hidden with zero size. The agent and animator are not touched
        /// here.
        /// </summary>
        public void Revert()
        {
            _currentHealth = _initialHealth;
            IsDead = false;
            if (Blood != null)
            {
                Blood.transform.localScale = Vector3.one;
                Blood.gameObject.SetActive(false);
                Blood.ShadowSize = 0f;
            }

            if (_collider != null)
            {
                _collider.enabled = true;
            }

            if (_shadowProjector != null)
            {
                if (!_shadowProjector.enabled)
                    _shadowProjector.enabled = true;
            }
        }

        private void Dead(bool isBullet)
        {
            IsDead = true;
            foreach (var item in _deadList)
            {
                item.Dead(isBullet);
            }

            if (Blood != null)
            {
                Blood.gameObject.SetActive(true);
                Blood.transform.localScale = Vector3.one;
                
                // Tweens Blood.ShadowSize from its current value to 0.04 over 4 seconds, easing
                // out, after a 0.8-second delay. On completion the decal is unparented so it no
                // longer follows the body, set to size 4, and any BloodAbsorber on it is
                // initialised.
                DOTween.To(Getter, Setter, 0.04f, 4f).SetEase(Ease.OutQuart).SetDelay(0.8f).OnComplete(() =>
                {
                    Blood.transform.SetParent(null);
                    Blood.transform.localScale = Vector3.one;
                    Blood.ShadowSize = 4f;

                    var a = Blood.gameObject.GetComponent<BloodAbsorber>();
                    if (a != null)
                        a.Init();
                });
            }

            if (_shadowProjector != null)
            {
                if (_shadowProjector.enabled)
                    _shadowProjector.enabled = false;
            }
            
            if (_agent != null)
            {
                _agent.enabled = false;
            }

            if (_animator != null)
            {
                // FireBehaviour.DeadInner sets the same "Die" animator parameter.
                _animator.SetBool("Die", true);
            }

            if (_collider != null)
            {
                _collider.enabled = false;
            }
        }

        private void Setter(float pNewValue)
        {
            Blood.ShadowSize = pNewValue;
        }

        private float Getter()
        {
            return Blood.ShadowSize;
        }

        /// <summary>
        /// Healing is ignored once dead and capped at InitialHealth; for example, 90 of 100 healed
        /// by 25 ends at 100.
        /// </summary>
        public void Heal(float amount)
        {
            if(IsDead)
                return;

            _currentHealth += amount;
            if (_currentHealth > _initialHealth)
                _currentHealth = _initialHealth;

            if (_healthBar != null)
                _healthBar.Health = _currentHealth / _initialHealth;
        }
        
        /// <summary>
        /// Returns 0 to 1 in normal use. With InitialHealth at 0, the float division gives NaN or
        /// infinity rather than throwing.
        /// </summary>
        public float GetNormalizedHealth()
        {
            return _currentHealth / _initialHealth;
        }
    }
}
