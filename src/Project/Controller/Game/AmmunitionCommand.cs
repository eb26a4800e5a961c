/*
 * Opens the ammunition panel by dispatching OpenPanel with a new AmmunitionPanelVo as its
 * descriptor.
 */
using Assets.Scripts.Core.Manager.Screen;
using global::Project.View.AmmunitionShop;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class AmmunitionCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new AmmunitionPanelVo());
        }
    }
}
