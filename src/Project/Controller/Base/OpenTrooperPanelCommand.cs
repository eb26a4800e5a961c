/*
 * Asks the screen manager to open the trooper panel by dispatching OpenPanel with a new
 * TrooperPanelVo as its descriptor.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class OpenTrooperPanelCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new TrooperPanelVo());
        }
    }
}
