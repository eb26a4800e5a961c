/*
 * Serializable per-level enemy settings: an Id, one ratio per enemy kind and a cap on enemy count.
 */
using System;

namespace Assets.Scripts.Project.Entity.Enemy
{
    [Serializable]
    public class EnemyLevelData
    {
        public int Id;
        public int GuardianRatio;
        public int WarriorRatio;
        public int BigRatio;
        public int SniperRatio;
        public int MaxEnemyCount;
    }
}
