/*
 * Spawner whose enemies all use the current wave's "Warrior" settings. Spawn creates one enemy per
 * pass after a random 0.5 to 1 second delay and records it in ActiveEnemys. It repeats until
 * SpawnCount reaches zero, then sets the state back to Ready.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.NormalEnemyBase
{
	public class NormalEnemyBase : EnemyBase
	{
		protected override IEnumerator Spawn()
		{
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));

			// The returned object is the entry held in the wave map, so these writes change that
			// shared entry.
			EnemyVo = GetRandomEnemyVo();
			EnemyVo.SpawnPos = Door.position;
			EnemyVo.Transform = transform;
			EnemyVo.Id = GetRandomEnemyId();
			EnemyVo.PoolKey = "EnemyTemp";
			EnemyVo.Targets = Targets;

			var enemy = Imp.Enemy.Get(EnemyVo);
			ActiveEnemys.Add(EnemyVo.Id, enemy);
			if (ActiveEnemys.Count >= MaxEnemyCount)
			{
				IsFull = true;
			}
			SpawnCount--;
			if (SpawnCount > 0)
			{
				StartCoroutine(Spawn());
			}
			else
			{
				State = EnemyBaseState.Ready;
			}
			
		}
		
		
		protected override PoolEnemyVo GetRandomEnemyVo()
		{
			// EnemyTypeList holds only "Warrior", so a wave map without that key makes the indexer
			// throw KeyNotFoundException.
			return _currentLevelEnemyMap[EnemyTypeList[0]];
			
		}

		public override void SetCurrentLevelEnemyMap(Dictionary<string, PoolEnemyVo> map)
		{
			CurrentLevel += 1;
			
			EnemyTypeList = new List<string>();
			_currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
			_currentLevelEnemyMap = map;
			
			EnemyTypeList.Add("Warrior");
		}
	}
}
