/*
 * Enemy sensor that throws grenades instead of firing. KillHim starts a throw and a cooldown
 * together, and while the cooldown runs, Look and KillHim do nothing. Look zeroes the agent's
 * turning speed while facing the target, and Throw restores it to 1000 once the grenade is out.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.Sensor
{
	public class BomberSensor : EnemySensor
	{
		private GrenadeThrower _grenadeThrower;

		public Animator animator;
		private bool _wait;
		public float FireSpeed;
		public override void Init()
		{
			_trooperList = new List<GameObject>();
			_moveBehaviour = GetComponentInParent<MoveBehaviour>();
			_grenadeThrower = GetComponentInParent<GrenadeThrower>();
			_damageTaker = GetComponentInParent<DamageTaker>();
			_sphereCollider = GetComponent<SphereCollider>();
			_renderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
			_gameObjects = new List<GameObject>();
			Targets = new List<GameObject>();
			
			_wanderRadius = 10;
			_agent = GetComponentInParent<NavMeshAgent>();
		}

		protected override void KillHim()
		{
			// _distance is the target distance that KeepDistance measured earlier in the same
			// Think pass.
			if (_distance > 20) return;
			if (_wait) return;
			if (_target != null)
			{
				if (_damageTaker.IsDead) return;
				_wait = true;
				StartCoroutine(DontWait());
				StartCoroutine(Throw());
				animator.SetTrigger("Throw");
			}
			
		}

		protected override void Look()
		{
			if (_wait) return;
			if (_target != null)
			{
				_agent.angularSpeed = 0;
				_moveBehaviour.Look(_target.transform.position);
			}
		}

		private IEnumerator Throw()
		{
			// The grenade leaves 1.5 s after the animation trigger, aimed within 2 units of the
			// target's position at that moment.
			yield return new WaitForSeconds(1.5f);
			if (_damageTaker.IsDead) yield break;
			if (_target != null)
			{
				_grenadeThrower.Throw(_target.transform.position + Random.insideUnitSphere * 2, false);
				_agent.angularSpeed = 1000;
			}
			
		}

		private IEnumerator DontWait()
		{
			// A FireSpeed below 0.01 becomes 0.5, which gives a 1.5 s cooldown at three times
			// FireSpeed.
			if (FireSpeed < 0.01f)
			{
				FireSpeed = 0.5f;
			}
			yield return new WaitForSeconds(FireSpeed * 3);
			_wait = false;
		}
	}
}
