/*
 * Ends a level that is not infinite as a failure. Execute asks the server to record a fail, then
 * waits for LevelFailed before returning to the lobby and clearing the level. In infinite mode it
 * does nothing.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Controller.Server
{
    /// <summary>
    /// Quits the level whether you finish or not.
    /// </summary>
    public class QuitLevelCommand : EventCommand
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            if (this.gameModel.GameType == GameType.Infinite)
            {
                return;
            }

            // Sends 0 with ResultFail; the listener added next is removed in OnLevelFailed, so it
            // handles one LevelFailed only.
            this.dispatcher.Dispatch(ServerEvent.ResultFail, 0);
            this.dispatcher.AddListener(ServerResponseEvent.LevelFailed, this.OnLevelFailed);
        }

        private void OnLevelFailed(IEvent payload)
        {
            this.dispatcher.RemoveListener(ServerResponseEvent.LevelFailed, this.OnLevelFailed);
            this.dispatcher.Dispatch(SystemEvent.OpenLobby);

            this.dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }
    }
}
