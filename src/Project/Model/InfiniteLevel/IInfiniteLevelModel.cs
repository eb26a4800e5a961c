/*
 * Declares the endless-mode level store. It loads either with defaults or from an
 * InfiniteLevelDataVo, and keeps a CurrentLevel that can be set directly or by id. For that level
 * it gives the enemy base, truck spawn time, drop rate and civilian count, plus the level-up time
 * and pooled enemy types.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Enemy.InfiniteBase;

namespace Assets.Scripts.Project.Model.InfiniteLevel
{
    public interface IInfiniteLevelModel
    {
        void Load(InfiniteLevelDataVo infiniteLevelDataVo);
        void Load();
        void Reset();

        InfiniteLevelVo CurrentLevel { get; set; }

        void SetCurrentLevelById(int id);

        InfiniteLevelVo GetInfiniteLevelByMissionId(int id);

        List<int> GetActiveLevelListIds();
        
        InfiniteEnemyBaseVo GetCurrentLevelEnemyBaseVo();
        float GetCurrentLevelTruckSpawnTimeCount();
        float GetCurrentLevelDropItemRate();
        int GetCurrentLevelCivilCount();

        int GetLevelUpTime();
        
        List<PoolEnemyVo> GetPoolEnemyTypes();
    }
}
