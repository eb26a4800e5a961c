/*
 * Clears the paused flag and requests a time scale of 1, normal speed, through the SetTimescale
 * event.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class ResumeCommand : EventCommand
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            gameModel.IsPaused = false;
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
