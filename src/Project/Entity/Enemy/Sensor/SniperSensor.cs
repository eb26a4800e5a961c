/*
 * Runs a sniper enemy's thinking loop. Every Intelligence seconds it refreshes its target, turns
 * toward it and fires. It keeps restarting itself until its damage taker is dead or the sensor is
 * inactive.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Sensor
{
    public class SniperSensor : EnemySensor
    {
        protected override System.Collections.IEnumerator Think()
        {
            yield return new WaitForSeconds(Intelligence);

            if (null != _damageTaker && _damageTaker.IsDead)
                yield break;
            if (!_isActive) yield break;

            CheckTrooperHealth();
            FindClosestTrooper();
            Look();
            KillHim();

            // Each pass starts the next one, so the loop ends when this coroutine is stopped or
            // when _isActive is false at the next check.
            _thinkRoutine = StartCoroutine(Think());
        }

        protected override void Look()
        {
            if (null != _target)
            {
                var source = (_target.transform.position - transform.position).normalized;
                var rotation = Quaternion.LookRotation(source);
                // Slerp runs once per pass, so each pass turns only a Time.deltaTime × 10 fraction
                // of the way toward the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10f);
            }
        }

        protected override void KillHim()
        {
            if (null != _target)
            {
                _direction = _target.transform.position;
                _direction.y += 2f;
                _fireBehaviour.Fire(_target.transform);
            }
        }
    }
}
