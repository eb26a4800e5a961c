/*
 * Shows and hides the global loading overlay in answer to the OpenLoadingPanel and
 * CloseLoadingPanel events, and blocks the lobby while the overlay is open. The open payload's
 * bool picks the look: true shows the Loading object and plays its animation, false shows only the
 * Blocker. Closing hides both whichever one was shown.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Config;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.ServerLoading
{
    public class ServerLoadingMediator : EventMediator
    {
        #region Injection
        [Inject] public ServerLoadingView view { get; set; }
        #endregion

        public override void OnRegister()
        {
            dispatcher.AddListener(ServerResponseEvent.OpenLoadingPanel, OnOpen);
            dispatcher.AddListener(ServerResponseEvent.CloseLoadingPanel, OnClose);
        }

        void OnClose(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.BlockLobby, false);
            view.Blocker.SetActive(false);
            view.Loading.SetActive(false);
            // Pauses the animation rather than rewinding it.
            view.Anim.DOPause();
        }

        void OnOpen(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);
            // The payload must be a boxed bool. A missing or differently typed payload throws
            // here.
            var hasBlocker = (bool)payload.data;
            if (hasBlocker)
            {
                view.Loading.SetActive(true);
                view.Anim.DOPlay();
            }
            else
            {
                view.Blocker.SetActive(true);
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(ServerResponseEvent.OpenLoadingPanel, OnOpen);
            dispatcher.RemoveListener(ServerResponseEvent.CloseLoadingPanel, OnClose);
        }
    }
}
