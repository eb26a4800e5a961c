/*
 * Declares the trooper catalogue, loaded either with defaults or from a TrooperGroupVo. It looks
 * troopers up by key or by unlock level and gives suit data for troopers, enemies and civilians,
 * each keyed by its own enum type.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Enemy.Enums;

namespace Assets.Scripts.Project.Model.Trooper
{
    public interface ITrooperModel
    {
        void Load();
        void Load(TrooperGroupVo vo);
        List<TrooperVo> List { get; }
        TrooperVo GetUnlockedTrooper(int level);
        TrooperVo GetByKey(string id);
        TrooperSuitVo GetSuitData(SuitStyle type);
        EnemySuitVo GetEnemyData(EnemySuitType suitType);
        CivilSuitVo GetCivilData(CivilType type);
        void Reset();
    }
}
