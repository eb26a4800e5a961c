/*
 * Marks the game as paused on the game model and opens the pause panel. The time scale is not
 * touched here.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.Pause;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class PauseCommand : EventCommand
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            gameModel.IsPaused = true;
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PausePanelVo());
        }
    }
}
