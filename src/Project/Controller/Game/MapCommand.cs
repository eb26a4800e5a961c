/*
 * Opens the map panel through the OpenPanel event with a new MapPanelVo.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.View.Map;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class MapCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new MapPanelVo());
        }
    }
}
