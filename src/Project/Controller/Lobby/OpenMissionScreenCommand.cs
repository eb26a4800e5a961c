/*
 * Shows the loading screen, then opens the level selection panel one second later through a
 * coroutine.
 */
using Assets.Scripts.Core.Manager.Screen;
using System.Collections;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class OpenMissionScreenCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject contextView { get; set; }

        //Model
        [Inject]
        public ISceneModel sceneModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });

            // The coroutine runs on the ContextView component, because the command cannot host
            // coroutines itself.
            var contextMono = contextView.GetComponent<ContextView>();
            contextMono.StartCoroutine(StartMission());
        }

        private IEnumerator StartMission()
        {
            // Scaled time, so the level screen opens only while the time scale is above zero.
            yield return new WaitForSeconds(1);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LevelScreen" });
        }
    }
}
