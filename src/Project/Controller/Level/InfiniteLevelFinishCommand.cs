/*
 * Handles the end of an infinite level run. It opens the loading screen, asks for throwables to be
 * calculated, saves the game, and then waits three real-time seconds before releasing the command.
 * A CancelFail event during the wait cancels the command instead. The wait runs as a coroutine on
 * the context view's MonoBehaviour while the command stays retained.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Utils;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLevelFinishCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        private bool _cancel;
        /// <summary>
        /// Seconds to wait. WaitForSecondsRealtime ignores Time.timeScale, so even with the game
        /// paused the wait still lasts 3 real seconds.
        /// </summary>
        private int _time = 3;

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() { Name = "LoadingScreen" });
            dispatcher.AddListener(GamePlayEvent.CancelFail, OnCancelFail);
            dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);

            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(Failed());
            Retain();
        }

        private void OnCancelFail(IEvent payload)
        {
            // The flag is set before Cancel so that the coroutine sees it when it wakes, and
            // leaves without removing the listener again or calling Release.
            _cancel = true;
            dispatcher.RemoveListener(GamePlayEvent.CancelFail, OnCancelFail);
            Cancel();
        }

        IEnumerator Failed()
        {
            yield return new WaitForSecondsRealtime(_time);
            if (_cancel)
            {
                yield break;
            }
            if (this.gameModel.IsFinished)
            {
                yield break;
            }
            dispatcher.RemoveListener(GamePlayEvent.CancelFail, OnCancelFail);
            Release();
        }

    }
}
