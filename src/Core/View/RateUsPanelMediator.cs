/*
 * Listens on the view's local events. Rate opens the Android store listing for this app's
 * identifier and then closes the panel; Cancel closes it directly.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Rate opens the game's store page; either button closes the panel.
    /// </summary>
    public class RateUsPanelMediator : EventMediator
    {
        [Inject]
        public RateUsPanelView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(RateUsPanelEvent.Rate, OnRate);
            view.dispatcher.AddListener(RateUsPanelEvent.Cancel, Close);
        }

        private void OnRate()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
            Close();
        }

        /// <summary>
        /// Sends ScreenEvent.Back on the context dispatcher, then destroys the panel object, which
        /// Unity removes at the end of the frame.
        /// </summary>
        private void Close()
        {
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(RateUsPanelEvent.Rate, OnRate);
            view.dispatcher.RemoveListener(RateUsPanelEvent.Cancel, Close);
        }
    }
}
