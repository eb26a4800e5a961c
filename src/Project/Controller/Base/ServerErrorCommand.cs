/*
 * Blocks the lobby, then shows an alert for a server error code, using the code's enum name as the
 * localization key. Confirming does nothing further except for ServerAuth, which dispatches
 * SendMail with the code and then quits.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Utils;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class ServerErrorCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            ErrorCode errorCode = (ErrorCode)evt.data;

            dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "AlertPanel",
                Description = localizationService.GetText(errorCode.ToString()),
                OnConfirm = () =>
                {
                    // Only ServerAuth takes action on confirm; for every other code the callback
                    // does nothing.
                    if (errorCode == ErrorCode.ServerAuth)
                    {
                        // The error code travels as the event data, and the mail request is
                        // dispatched before Application.Quit.
                        dispatcher.Dispatch(SystemEvent.SendMail, errorCode);
                        Application.Quit();
                    }
                }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
