/*
 * Opens the socket connection by calling Connect on the injected socket service. The command is
 * not retained, so it finishes without waiting for the connection.
 */
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class InitSocketCommand : EventCommand
    {
        [Inject] public ISocketService socketService { get; set; }
        
        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
           socketService.Connect();
        }
    }
}
