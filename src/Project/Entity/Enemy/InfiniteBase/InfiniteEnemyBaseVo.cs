/*
 * Serializable spawn settings for one enemy base. A SpawnTime below 0.01 means a default wait of
 * 5–10 s. The two increments are added at each level-up unless DontIncrement is set.
 */
using System;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    [Serializable]
    public class InfiniteEnemyBaseVo
    {
        public float SpawnTime;
        public float EnemyHealth;
        public float EnemyHealthIncrement;
        public bool DontIncrement;
        public float DamageMultiplier;
        public float DamageMultiplierIncrement;
        public float EnemySpeed;
        public float FireSpeed;
    }
}
