/*
 * Ties a roster trooper to its spawned scene object for one mission, along with death and health
 * state; Revive revives the object's Trooper component and clears IsDead.
 */
using System;
using Assets.Scripts.Project.Entity.Trooper;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Team
{
    [Serializable]
    public class AssignedTrooperVo
    {
        public GameObject TrooperObject;
        public bool IsDead = false;
        public float NormalizedHealth = 0;
        
        /// <summary>
        /// Left out of serialization; TeamModel sets it on assignment and clears it on release.
        /// </summary>
        [NonSerialized]
        public PlayerTrooperVo PlayerTrooper;

        public void Revive()
        {
            // With no object or no Trooper component, nothing changes and IsDead keeps its value.
            if (TrooperObject == null)
                return;
            
            Assets.Scripts.Project.Entity.Trooper.Trooper trooper = this.TrooperObject.GetComponent<Assets.Scripts.Project.Entity.Trooper.Trooper>();
            if (trooper == null)
                return;
            
            trooper.Revive();

            IsDead = false;
        }
    }
}
