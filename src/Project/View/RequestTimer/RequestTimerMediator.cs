/*
 * Ties RequestTimer to gameplay. Each timer End becomes a request for infinite-level data from the
 * server. Failing or quitting stores the timer's finish time in the game model and stops the
 * cycle. Cancelling a fail starts it again.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.RequestTimer
{
    public class RequestTimerMediator : EventMediator
    {
        #region Injection
        [Inject] public RequestTimer view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        #endregion

        /// <summary>
        /// Each End asks the server for endless-level data. Failing or quitting pauses the cycle and
        /// cancelling the fail resumes it.
        /// </summary>
        public override void OnRegister()
        {
            view.dispatcher.AddListener(RequestTimerEvent.End, OnEnd);
            dispatcher.AddListener(GamePlayEvent.CancelFail, OnResume);
            dispatcher.AddListener(GamePlayEvent.Failed, OnFail);
            dispatcher.AddListener(GamePlayEvent.QuitLevel, OnFail);
        }

        void OnResume()
        {
            view.ResumeTime();
        }

        void OnFail()
        {
            // The int cast drops the fraction, so a FinishTime of 12.8 is stored as 12. It is read
            // before the pause.
            gameModel.FinishTime = (int)view.Timer.FinishTime;
            view.PauseTime();
        }

        void OnEnd()
        {
            dispatcher.Dispatch(ServerEvent.InfiniteLevel);
        }

        public override void OnRemove()
        {
            // Removes exactly the listeners that OnRegister added.
            view.dispatcher.RemoveListener(RequestTimerEvent.End, OnEnd);
            dispatcher.RemoveListener(GamePlayEvent.CancelFail, OnResume);
            dispatcher.RemoveListener(GamePlayEvent.Failed, OnFail);
            dispatcher.RemoveListener(GamePlayEvent.QuitLevel, OnFail);
        }
    }
}
