/*
 * Serializable container for a list of enemy pool settings.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
    [System.Serializable]
    public class TypesViaLevel
    {
        public List<PoolEnemyVo> EnemyTypes;
    }
}
