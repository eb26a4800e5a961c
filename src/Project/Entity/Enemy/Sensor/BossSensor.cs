/*
 * Boss variant of the enemy sensor. In god mode, Think drives the boss toward its grandparent's
 * position every pass until it leaves the camera view or arrives, then detaches shadow-carrying
 * children and removes the boss. Otherwise it runs the base cycle without the visibility and
 * active checks and without Look.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Sensor
{
	public class BossSensor : EnemySensor
	{
		protected override IEnumerator Think()
		{
			if (_damageTaker.GodMod)
			{
				Vector3 screenPoint;
				do
				{
					_moveBehaviour.SpeedUp(20f);
					_agent.acceleration = 100f;
					_moveBehaviour.Move(NavMove(transform.parent.transform.parent.position, _wanderRadius, -1));
					yield return new WaitForSeconds(0.001f);
					// Camera must be assigned, because each pass converts the boss position to
					// viewport coordinates.
					screenPoint = Camera.WorldToViewportPoint(transform.parent.position);
					var distance = Vector3.Distance(transform.parent.position, transform.parent.transform.parent.position);
					// Arriving within 1 unit forces the point outside the 0 to 1 range, so the
					// loop ends even while the boss is still on screen.
					if (distance < 1f)
					{
						screenPoint = Vector3.one * 2;
					}
				} while (screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1);

				// Iterates backwards because SetParent(null) removes the child and shifts the
				// later indices.
				for (var i = transform.parent.childCount - 1; i >= 0; i--)
				{
					var enemy = transform.parent.GetChild(i);
					if (enemy.GetComponentInChildren<ShadowProjector>() != null)
					{
						enemy.SetParent(null);
					}
				}
				GetComponentInParent<Boss>().Remove();
				yield break;
			}
			
            yield return new WaitForSeconds(1 / _intelligence);
            if (_damageTaker.IsDead) yield break;
            
            CheckTrooperHealth();
            FindClosestTrooper();
            KeepDistance();
            KillHim();
            
            _thinkRoutine = StartCoroutine(Think());
		}

		/// <summary>
		/// Unlike the base version, there is no chase or wander branch. The boss backs off 3 units
		/// when nearer than KeepRange.x and closes 5 units when farther than KeepRange.y.
		/// </summary>
		protected override void KeepDistance()
		{
			if (_target != null)
			{
				_moveBehaviour.Run();
				_distance = Vector3.Distance(transform.position, _target.transform.position);
				
				if (_distance < KeepRange.x)
				{
					_direction = transform.position - _target.transform.position;
					_moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 3f, 5, -1));					
				}
       
				if (_distance > KeepRange.y)
				{
					_direction = _target.transform.position - transform.position;
					_moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 5f, 5, -1));
				}
				
			}
		}

	}
}
