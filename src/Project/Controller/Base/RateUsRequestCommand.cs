/*
 * Opens the panel named RateUsPanel through the screen manager. The ConfirmPanelVo sets only the
 * name, so this command supplies no confirm or cancel callbacks.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Utils;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class RateUsRequestCommand : EventCommand
    {
        public override void Execute()
        {
            ConfirmPanelVo vo = new ConfirmPanelVo
            {
                Name = "RateUsPanel"
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
        }
    }
}
