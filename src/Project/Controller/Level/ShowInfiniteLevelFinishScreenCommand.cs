/*
 * Resets the game model, opens the infinite-mode finish panel and then closes the loading panel
 * that was left open while the finish request was pending.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class ShowInfiniteLevelFinishScreenCommand : EventCommand
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            gameModel.Reset();
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "InfiniteFinishScreen"});
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
        }
    }
}
