/*
 * Shows an alert saying a newer version exists. Confirming it opens the store page for this app
 * and then quits the application.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class CheckVersionCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "AlertPanel",
                Description = localizationService.GetText("NewVersion"),
                OnConfirm = OnConfirm,
                NotCancellable=true
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }

        /// <summary>
        /// The store URL is built from Application.identifier, so it always points at the running
        /// app's own listing.
        /// </summary>
        private void OnConfirm()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
            Application.Quit();
        }
    }
}
