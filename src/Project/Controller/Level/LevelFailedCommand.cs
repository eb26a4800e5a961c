/*
 * Handles losing a level. It does nothing once the game is finished, and endless runs are sent on
 * to their finish event. Otherwise it recalculates throwables, saves the game and turns off input.
 * After three seconds it resets the game model and opens the fail screen. A CancelFail event
 * during that wait sets a flag that keeps the screen from opening. The delay runs as a coroutine
 * on the context view's MonoBehaviour, because the command is not a MonoBehaviour itself.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LevelFailedCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }


        public override void Execute()
        {

            // A finished game has already been resolved, so a late fail signal is ignored.
            if (gameModel.IsFinished)
            {
                return;
            }

            // An endless run ends through its finish chain instead of the fail screen.
            if (gameModel.GameType == GameType.Infinite)
            {
                dispatcher.Dispatch(GamePlayEvent.InfiniteLevelFinish);
                return;
            }

            // Throwables are counted and the game saved before the delay, so this state is stored
            // even if the fail is cancelled afterwards.
            dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);

            dispatcher.Dispatch(BaseGameEvent.SaveGame);

            // The listener is added before the coroutine starts, so a cancel during the
            // three-second wait is heard.
            dispatcher.AddListener(GamePlayEvent.CancelFail, CancelFail);
            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(Failed());
        }

        void CancelFail(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.RemoveListener(GamePlayEvent.CancelFail, CancelFail);
            // Failed checks this flag after its wait and exits without resetting or opening the
            // fail screen.
            _cancel = true;
            ContextView.GetComponent<MonoBehaviour>().StopCoroutine(Failed());
        }

        IEnumerator Failed()
        {
            // Input goes off at once, at the coroutine's first step, before the three-second wait.
            dispatcher.Dispatch(InputManagerEvent.Deactivate);
            yield return new WaitForSeconds(3);
            if (_cancel)
            {
                yield break;
            }
            // Also exits if the game finished by another path during the wait.
            if (gameModel.IsFinished)
            {
                yield break;
            }

            gameModel.Reset();
            // Removed here only when the screen is about to open; on a cancel, CancelFail removes
            // it itself.
            dispatcher.RemoveListener(GamePlayEvent.CancelFail, CancelFail);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "FailScreen" });
        }

        /// <summary>
        /// Set only by CancelFail; starts false for each command instance.
        /// </summary>
        private bool _cancel;
    }
}
