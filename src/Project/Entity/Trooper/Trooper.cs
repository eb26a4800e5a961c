/*
 * Drives one squad member's game object. Setup calls (SetAbility, SetWeapon, SetSuit, SetHead,
 * SetVo, Locate) push ability stats, weapon data and visuals into the attached behaviour
 * components. Later calls forward move, stop, fire, grenade and lay-down orders to those
 * components. SetAbility must come first, because SetVo, SetWeapon and Locate read the DamageTaker
 * or the ability data it stores. Health is mirrored into Vo.NormalizedHealth, and Revive, Damage,
 * Dead and ThrowGrenade are reported through the view's own dispatcher. Timed states such as
 * revive protection, invincibility, speed-up and lying down are ended by coroutines.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Trooper
{
	public class Trooper : EventView, IMortal
	{
		public SkinnedMeshRenderer BodyModel;
		public MeshFilter HeadModel;
		public MeshFilter WeaponModel;

		public GameObject CaptainIcon;

		/// <summary>
		/// _isLocated lets Locate run only once. _isLaying blocks Move while the lie-down coroutine
		/// is running.
		/// </summary>
		private bool _isLocated;
		private bool _isLaying;

		private AbilityVo _abilityVo;
		private Animator _animator;
		private MoveBehaviour _moveBehaviour;
		private JoystickBehaviour _joystickBehaviour;
		private GrenadeThrower _grenadeThrower;
		private FireBehaviour _fireBehaviour;
		private DamageTaker _damageTaker;

		public AssignedTrooperVo Vo;
		private string _key;

		protected override void Start()
		{
			base.Start();
			_isLaying = false;
			_grenadeThrower = GetComponent<GrenadeThrower>();
		}

		public void Heal(float health)
		{
			_damageTaker.Heal(health);
		}

		public void Revive()
		{
			// A null FireBehaviour means the component references were never fetched, so they are
			// looked up here. This lets Revive work even if SetWeapon never ran.
			if (_fireBehaviour == null)
			{
				_joystickBehaviour = GetComponent<JoystickBehaviour>();
				_moveBehaviour = GetComponent<MoveBehaviour>();
				_damageTaker = GetComponent<DamageTaker>();
				_grenadeThrower = GetComponent<GrenadeThrower>();
				_fireBehaviour = GetComponent<FireBehaviour>();
			}
			// Clears the death animation and turns the agent and collider back on before health is
			// restored. Without this, the revived trooper would stay in its death pose and could
			// neither move nor be hit.
			GetComponentInChildren<Animator>().SetBool("Die", false);
			GetComponent<NavMeshAgent>().enabled = true;
			GetComponent<NavMeshAgent>().angularSpeed = 1000;
			GetComponent<Collider>().enabled = true;
			_damageTaker.Revert();
			_fireBehaviour.Alive();
			// The health is read after Revert, so the record shows the restored value. The Revive
			// event makes the mediator refresh its sensor and captain icon.
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
			// The trooper takes no damage for 5 seconds after reviving; DeActiveGodMod clears the
			// flag.
			_damageTaker.GodMod = true;
			dispatcher.Dispatch(TrooperMediatorEvent.Revive);
			StartCoroutine(DeActiveGodMod(5));
		}
		private IEnumerator DeActiveGodMod(int time)
		{
			yield return new WaitForSeconds(time);
			_damageTaker.GodMod = false;
		}

		public void Heal()
		{
			// Heals by Armor, the same value SetAbility uses as InitialHealth, then copies the
			// result into the record.
			_damageTaker.Heal(_abilityVo.Armor);
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}

		public void Throw(Vector3 target)
		{
			if (_grenadeThrower != null)
			{
				_grenadeThrower.Throw(target, false);
			}
		}

		public void Move(Vector3 target)
		{
			// Guards run in this order: dead troopers, joystick-driven troopers and lying troopers
			// ignore move orders.
			if (_damageTaker.IsDead) return;
			if (CheckJoystick()) return;
			if (_isLaying) return;
			_moveBehaviour.Move(target);
		}

		public void Stop()
		{
			if (_damageTaker.IsDead) return;
			if (CheckJoystick()) return;
			_moveBehaviour.Stop();
		}

		public void Fire(Transform target)
		{
			_fireBehaviour.Fire(target);
		}


		public void JK_Granader(bool isStart)
		{
			_joystickBehaviour.Bombing = isStart;
		}

		public void OnGrenadeThrow()
		{
			dispatcher.Dispatch(TrooperMediatorEvent.ThrowGrenade);
		}

		public void Dead(bool isBullet = false)
		{
			dispatcher.Dispatch(TrooperMediatorEvent.Dead);
		}

		public void Damaged()
		{
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
			dispatcher.Dispatch(TrooperMediatorEvent.Damage);
		}

		/// <summary>
		/// Returns false, rather than throwing, until a DamageTaker has been cached by SetAbility
		/// or Revive.
		/// </summary>
		public bool IsDead => _damageTaker != null && _damageTaker.IsDead;

		public string Key => _key;

		public void Locate(Transform parent, Vector3 position)
		{
			// Repeated calls are ignored, so parenting and agent speed are set only once.
			if (_isLocated)
			{
				return;
			}
			_isLocated = true;
			_moveBehaviour = GetComponent<MoveBehaviour>();
			_animator = GetComponentInChildren<Animator>();
			transform.SetParent(parent);
			transform.position = position;
			GetComponent<NavMeshAgent>().enabled = true;
			// Reads _abilityVo, so SetAbility must have run before Locate.
			_moveBehaviour.AgentSpeed = _abilityVo.Speed;

			_joystickBehaviour = GetComponent<JoystickBehaviour>();

			// The grenade event subscription and the joystick speed apply only to a trooper with
			// an enabled JoystickBehaviour.
			if (!CheckJoystick()) return;

			_joystickBehaviour.GrenadeThrowEvent += OnGrenadeThrow;
			_joystickBehaviour.AgentSpeed = _abilityVo.Speed;
		}

		public void SetWeapon(InventoryVo weapon)
		{
			_fireBehaviour = GetComponent<FireBehaviour>();
			_fireBehaviour.AttackCount = weapon.Item.RaundPerAttack;
			// Combines weapon stats with ability multipliers. For example, Range 10 with MetaRange
			// 1.2 gives 12, and Damage 20 with Attack 1.5 gives 30.
			_fireBehaviour.AttackRange = weapon.Item.Range * _abilityVo.MetaRange;
			_fireBehaviour.AttackSpeed = weapon.Item.AttackSpeed;
			// Higher ability accuracy gives a smaller value: Accuracy 1 gives (2 − 1) × 0.1 = 0.1,
			// and Accuracy 0.5 gives 0.15.
			_fireBehaviour.FireSpeed = (2f - _abilityVo.Accuracy) * 0.1f;
			_fireBehaviour.SkillType = weapon.Item.SkillType;
			_fireBehaviour.Damage = weapon.Item.Damage * _abilityVo.Attack;
			_fireBehaviour.Accuracy = weapon.Item.Accuracy * 0.75f;
			_fireBehaviour.ClipName = weapon.Item.Asset.AudioClip.name;
			WeaponModel.sharedMesh = weapon.Item.Asset.Model;
			// Re-parents the fire effect under the weapon mesh so it follows the newly assigned
			// model.
			_fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
			_fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0, 0);
		}

		public void SetAbility(AbilityVo abilityVo)
		{
			// Caches the DamageTaker that SetVo, Heal, Move and IsDead depend on.
			_damageTaker = GetComponent<DamageTaker>();
			_abilityVo = abilityVo;
			_damageTaker.InitialHealth = _abilityVo.Armor;
		}

		public SkillType GetSkillType()
		{
			return Vo.PlayerTrooper.Trooper.SkillType;
		}

		public void SpeedUpSkill(float time)
		{
			StartCoroutine(SpeedUpCounter(time));
		}

		public void InvincibleSkill(float time)
		{
			StartCoroutine(InvincibleCounter(time));
		}

		private IEnumerator InvincibleCounter(float time)
		{
			_damageTaker.GodMod = true;
			yield return new WaitForSeconds(time);
			_damageTaker.GodMod = false;
		}

		private IEnumerator SpeedUpCounter(float time)
		{
			// Saves the current agent speed, sets it to 15 for the given time, then restores the
			// saved value.
			var speed = _moveBehaviour._agentSpeed;
			_moveBehaviour.SpeedUp(15);
			yield return new WaitForSeconds(time);
			_moveBehaviour.SpeedUp(speed);
		}

		public void ShowHealth()
		{
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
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

		public void SetVo(AssignedTrooperVo vo)
		{
			Vo = vo;
			_key = vo.PlayerTrooper.TrooperKey;
			// Reads _damageTaker, so SetAbility must be called before SetVo.
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}

		/// <summary>
		/// Returns true only when a JoystickBehaviour exists and is enabled. While it does, Move,
		/// Stop, LayDown and the mediator's grenade throw return early.
		/// </summary>
		public bool CheckJoystick()
		{
			if (_joystickBehaviour == null)
			{
				return false;
			}
			
			if (_joystickBehaviour.enabled)
			{
				return true;
			}

			return false;
		}

		public void LayDown()
		{
			if (CheckJoystick()) return;
			// Lying down starts only while animator layer 0 is in the "Ground" state. _animator is
			// cached by Locate.
			if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Ground"))
			{
				_isLaying = true;
				StartCoroutine(StartLayDown());
			}
		}

		/// <summary>
		/// For 1.5 seconds the trooper is down, takes no damage and ignores Move, then it stands
		/// back up.
		/// </summary>
		private IEnumerator StartLayDown()
		{
			_moveBehaviour.LayDown();
			_damageTaker.GodMod = true;
			yield return new WaitForSeconds(1.5f);
			_moveBehaviour.LayUp();
			_damageTaker.GodMod = false;
			_isLaying = false;
		}

		public void OnJoystickStartFire()
		{
			_fireBehaviour.JoystickStartFire();
		}
	}
}
