/*
 * Starts the connection step of startup. It caps the frame rate at 30, applies the default
 * language and starts the network connection service. It then stays retained until the service
 * reports a status change. The first change, whatever the status, triggers login through the
 * authentication module and releases the command. Tracking marks both steps.
 */
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.NetConnection;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class CheckConnectionCommand : EventCommand
    {
        [Inject]
        public INetConnectionService netConnectionService { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IAuthenticationModule AuthModule { get; set; }

        public override void Execute()
        {
            trackingService.Event("Init2", "Step1");
            // The listener is added before Init, so a status change raised during Init is still
            // caught.
            dispatcher.AddListener(NetConnectionEvent.StatusChanged, OnNetConnectionEvent);

            Application.targetFrameRate = 30;

            localizationService.SetLanguageByCode(localizationService.GetDefaultLanguageCode());
            netConnectionService.Init(false);
            Retain();
        }

        private void OnNetConnectionEvent(IEvent payload)
        {
            // Removed at once, so only the first status change leads to a login.
            dispatcher.RemoveListener(NetConnectionEvent.StatusChanged, OnNetConnectionEvent);

            trackingService.Event("Init2", "Step2");
            AuthModule.Login();
            Release();
        }
    }
}
