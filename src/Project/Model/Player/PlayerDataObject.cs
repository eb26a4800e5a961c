/*
 * A ScriptableObject asset holding upgrade entries, score multipliers, and point values for kills,
 * civilian deaths, truck deaths and combos.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Player
{
    [Serializable]
    public class PlayerDataObject : ScriptableObject
    {
        public List<UpgradeVo> List;
        public List<ScoreVo> ScoreMultipliers;
        public int KillPoint;
        public int DeathCivilPoint;
        public int DeathTruckPoint;
        public int ComboPoint;
    }
}
