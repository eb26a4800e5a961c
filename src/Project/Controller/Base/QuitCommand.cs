/*
 * Asks the user to confirm quitting. The lobby is blocked while the confirm panel is open;
 * cancelling unblocks it and confirming quits the application.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class QuitCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }
        public override void Execute()
        {
            // BlockLobby true goes out before the panel opens, and only the cancel callback sends
            // false to undo it, since the confirm path ends the application anyway.
            dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "ConfirmPanel",
                NotCancellable = true,
                Description = localizationService.GetText("AreYouSure"),
                OnCancel = () => {
                    dispatcher.Dispatch(GamePlayEvent.BlockLobby, false);
                },
                OnConfirm = () => { Application.Quit(); },
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
