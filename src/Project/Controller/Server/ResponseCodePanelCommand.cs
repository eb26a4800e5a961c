/*
 * Handles special backend response codes passed in as event data. It first closes the loading
 * panel. For 1000 and 2000 it disables the trooper, blocks the lobby and shows a non-cancellable
 * alert. The alert's OK button either quits the app or reopens the loading screen and logs in
 * again. 4000 becomes a response-parsing server error, and any other code does nothing more.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ResponseCodePanelCommand : EventCommand
    {

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IAuthenticationModule authModule { get; set; }

        public override void Execute()
        {
            this.dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);

            // The event data must be a boxed int; any other type throws here, after the panel has
            // already been closed.
            int responseCode = (int)this.evt.data;

            string confirmText = string.Empty;

            if (responseCode == 1000)
            {
                // User already logged in from another device.
                this.dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
                this.dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);
                confirmText = localizationService.GetText("ConnectedFromAnotherDevice", null);
                trackingService.Event("Response", "ConnectedFromAnotherDevice");
                
            }
            else if (responseCode == 2000)
            {
                // Session destroyed.
                this.dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
                this.dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);
                confirmText = localizationService.GetText("SessionDestroyed", null);
                trackingService.Event("Response", "SessionDestroyed");
            }
            else if (responseCode == 4000)
            {
                // Data parsing error.
                this.dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                return;
            }

            // confirmText stays empty for every code except 1000 and 2000 (4000 has already
            // returned), so no alert is shown for those codes.
            if (confirmText == string.Empty)
            {
                return;
            }

            ConfirmPanelVo vo = new ConfirmPanelVo()
            {
                Name = "AlertPanel",
                NotCancellable = true,
                Description = confirmText,
                ButtonLabel = localizationService.GetText("Ok", null),
                OnConfirm = delegate ()
                {
                    // The delegate captures responseCode, so pressing OK takes the branch that
                    // matches the code the alert was built for.
                    if (responseCode == 1000)
                    {
                        UnityEngine.Application.Quit();
                    }
                    else if(responseCode == 2000)
                    {
                        // The loading screen opens before Login so it covers the lobby while the
                        // new login runs.
                        this.dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {
                            Name = "LoadingScreen"
                        });

                        this.authModule.Login();
                    }
                }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
