/*
 * Returns to the lobby by restoring a time scale of 1 and then loading the lobby scene on the
 * background layer.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class OpenLobbyCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject ContextView { get; set; }

        //Model
        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void Execute()
        {
            // Set before the scene load, so the lobby does not start frozen after a pause such as
            // the one used while revive ads play.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            sceneModel.LoadScene("lobby",SceneLayer.Background, true);
        }
    }
}
