/*
 * Enemy sensor that fires rockets. KillHim faces the target, triggers the "Shoot" animation and
 * launches at once at a point within 0.5 units of the target. It then blocks further shots until
 * DontWait clears _wait after three times FireSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.Sensor
{
	public class RpgGuySensor : EnemySensor
	{
		public Animator animator;
		private bool _wait;
		private RocketLauncher _rpgLauncher;
		public float FireSpeed;

		public override void Init()
		{
			_trooperList = new List<GameObject>();
			_moveBehaviour = GetComponentInParent<MoveBehaviour>();
			_damageTaker = GetComponentInParent<DamageTaker>();
			_sphereCollider = GetComponent<SphereCollider>();
			_rpgLauncher = GetComponentInParent<RocketLauncher>();
			_renderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
			_gameObjects = new List<GameObject>();
			Targets = new List<GameObject>();
			_wanderRadius = 10;
			_agent = GetComponentInParent<NavMeshAgent>();
		}

		protected override void KillHim()
		{
			// Reaches 20 units, farther than the base 15. The cooldown, target and death checks
			// follow in that order.
			if (_distance > 20) return;
			if (_wait) return;
			if (_target != null)
			{
				if (_damageTaker.IsDead) return;
				_wait = true;
				Look();
				StartCoroutine(DontWait());
				
				animator.SetTrigger("Shoot");
				if (_target != null)
				{
					_rpgLauncher.Launch(_target.transform.position + Random.insideUnitSphere * 0.5f);
				}
			}
			
		}
		
		private IEnumerator DontWait()
		{
			// A FireSpeed below 0.01, zero or negative included, falls back to 0.5, giving 1.5 s
			// between shots.
			if (FireSpeed < 0.01f)
			{
				FireSpeed = 0.5f;
			}
			yield return new WaitForSeconds(FireSpeed * 3);
			_wait = false;
		}
	}
}
