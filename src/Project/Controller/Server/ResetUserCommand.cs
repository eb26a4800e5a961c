/*
 * Resets authentication by opening the loading panel and calling the authentication module's
 * Reset; whatever happens after the reset is up to that module.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Events;
using strange.extensions.command.impl;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.View.Trooper;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ResetUserCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationProvider facebookService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IAuthenticationModule authModule { get; set; }

        public override void Execute()
        {
            // Nothing in this command closes the panel again, so closing it depends on what
            // follows the reset.
            this.dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);
            authModule.Reset();
        }
    }
}
