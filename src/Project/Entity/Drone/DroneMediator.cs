/*
 * Starts an air strike run on the drone when the global AirStrike event arrives. It aims the run
 * from the camera rig's yaw and sends the drone to the payload position.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Drone
{
    public class DroneMediator : EventMediator
    {
        [Inject] public DroneView view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.AirStrike, OnAirStrike);
        }

        private void OnAirStrike(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var currentLevelCamera = LevelCamera.main;
            // Converts the camera rig's yaw, measured from +z, into DroneView's angle, measured
            // from +x. At yaw 0 the angle is 90, so the drone starts 100 units toward -z and flies
            // along the camera's forward direction.
            view.StartAngle = 90 - currentLevelCamera.transform.parent.transform.eulerAngles.y;
            // The payload must be a boxed Vector3, or this cast throws.
            var targetPosition = (Vector3)payload.data;
            view.GoToTarget(targetPosition);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.AirStrike, OnAirStrike);
        }
    }
}
