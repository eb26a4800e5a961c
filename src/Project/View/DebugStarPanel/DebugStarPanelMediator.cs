/*
 * Turns the debug star panel's button events into the callbacks held on the panel's vo and then
 * destroys the panel. Listeners are added in OnRegister and the same four pairs are removed in
 * OnRemove.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.DebugStarPanel
{
    public class DebugStarPanelMediator : EventMediator
    {
        [Inject] public DebugStarPanelView view { get; set; }

        /// <summary>
        /// Casts the view's vo. If the view holds some other IPanelVo type, this is null.
        /// </summary>
        private DebugStarPanelVo vo => view.vo as DebugStarPanelVo;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(DebugStarPanelEvent.OneStar, OnOneStar);
            view.dispatcher.AddListener(DebugStarPanelEvent.TwoStar, OnTwoStar);
            view.dispatcher.AddListener(DebugStarPanelEvent.ThreeStar, OnThreeStar);
            view.dispatcher.AddListener(DebugStarPanelEvent.Cancel, OnCancel);
        }

        private void OnCancel(IEvent payload)
        {
            // Each handler follows the same order: it runs the matching callback from the vo, then
            // destroys this GameObject, which closes the panel.
            vo.OnCancel();
            Destroy(gameObject);
        }

        private void OnTwoStar(IEvent payload)
        {
            vo.OnTwoStar();
            Destroy(gameObject);
        }

        private void OnThreeStar(IEvent payload)
        {
            vo.OnThreeStar();
            Destroy(gameObject);
        }

        private void OnOneStar(IEvent payload)
        {
            vo.OnOneStar();
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(DebugStarPanelEvent.OneStar, OnOneStar);
            view.dispatcher.RemoveListener(DebugStarPanelEvent.TwoStar, OnTwoStar);
            view.dispatcher.RemoveListener(DebugStarPanelEvent.ThreeStar, OnThreeStar);
            view.dispatcher.RemoveListener(DebugStarPanelEvent.Cancel, OnCancel);
        }
    }
}
