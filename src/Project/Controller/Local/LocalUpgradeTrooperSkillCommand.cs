/*
 * Handles a trooper skill upgrade locally. It reads the skill value type from the event data and
 * at once dispatches TrainSuccess with that type, without making any backend request.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalUpgradeTrooperSkillCommand : EventCommand
    {
        #region Models 
        [Inject]
        public ITeamModel teamModel { get; set; }
        #endregion Models

        #region Services 
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        #endregion services
        private SkillValueType _type;
        
        public override void Execute()
        {
            // evt.data must hold a SkillValueType; a boxed value of a different type makes this
            // unboxing cast throw InvalidCastException.
            _type = (SkillValueType)evt.data;
            dispatcher.Dispatch(ServerResponseEvent.TrainSuccess,_type);
            Debug.Log("UpgradeTrooper");
        }

       
    }
}
