/*
 * Groups enemy tuning numbers (health, damage multiplier, their increments, spawn time, speed and
 * fire speed) in a serializable set for the inspector.
 */
using System;

namespace Assets.Scripts.Project.Entity.Enemy.Base
{
    [Serializable]
    public class EnemyBaseVo
    {
        public float EnemyHealth;

        public float EnemyHealthIncrement;
        public bool DontIncrement;

        public float DamageMultiplier;
        public float DamageMultiplierIncrement;
        public float SpawnTime;
        public float EnemySpeed;
        public float FireSpeed;
    }
}
