/*
 * Ends a tutorial run by turning off input, tracking the finish and restarting the app after a
 * short delay.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using Assets.Scripts.Project.Events;
using System.Collections;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using UnityEngine;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Service.Tracking;

namespace Assets.Scripts.Project.Controller.Level
{
    public class TutorialFinishedCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject ContextView { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }


        public override void Execute()
        {
            dispatcher.Dispatch(InputManagerEvent.Deactivate);
            // A command is not a MonoBehaviour, so the delay runs as a coroutine hosted on the
            // first MonoBehaviour found on the context view.
            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(Failed());

            trackingService.Event("Tutorial", "Finished");
        }

        private IEnumerator Failed()
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 would hold off the restart.
            yield return new WaitForSeconds(3);
            dispatcher.Dispatch(GamePlayEvent.RestartApp);
        }
    }
}
