/*
 * Declares the squad: owned troopers as PlayerTrooperVo, a separate list of assigned troopers, a
 * selected trooper and a captain GameObject. It supports assigning and unassigning by key,
 * disbanding, an all-dead check and sorting by skill level.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Team
{
    public interface ITeamModel
    {
        void Add(TrooperVo trooperVo);
        PlayerTrooperVo GetByKey(string key);
        PlayerTrooperVo Selected { get; set; }
        void Assign(string key);
        void Disband();
        GameObject Captain { get; set; }
        bool IsAllDead { get; }
        List<PlayerTrooperVo> List { get; }
        List<AssignedTrooperVo> AssignedList { get; }
        void Load();
        void UnAssign(string key);
        bool HasUnassigned();
        AssignedTrooperVo GetAssignedByKey(string key);
        void Reset();
        List<PlayerTrooperVo> SortBySkillLevel();
        void AddWithInventoryId(TrooperVo trooperVo, int inventoryId);
    }
}
