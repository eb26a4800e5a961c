/*
 * Enemy base contract covering state, capacity through MaxEnemyCount and IsFull, Init with target
 * GameObjects, EnemySpawn with a count defaulting to 1, and a per-level PoolEnemyVo map keyed by
 * string.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Base
{
    public interface IEnemyBase
    {
        EnemyBaseState State { get; set; }
        void EnemySpawn(int count = 1);
        bool IsFull { get; }
        bool IsInit { get; }
        int MaxEnemyCount { get; set; }
        bool IsTriggerOnly { get; set; }
        void SetCurrentLevelEnemyMap(Dictionary<string, PoolEnemyVo>map);
        void RemoveActiveEnemysById(string id);
        void Init(List<GameObject> targets);
        int CurrentLevel { get; set; }
    }
}
