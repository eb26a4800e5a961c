/*
 * Leaves the running mission. The game model is reset before OpenLobby is dispatched, so the lobby
 * request comes after the mission state is cleared.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class AbortMissionCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            gameModel.Reset();
            dispatcher.Dispatch(SystemEvent.OpenLobby);
        }
    }
}
