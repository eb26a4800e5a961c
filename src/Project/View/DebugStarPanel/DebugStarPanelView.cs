/*
 * Button handlers for the debug star panel. Each one dispatches a single event on the view's
 * dispatcher, and DebugStarPanelMediator maps that event to a callback and closes the panel.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.DebugStarPanel
{
    public class DebugStarPanelView : EventView, IPanelView
    {
        public IPanelVo vo { get; set; }

        public void OnCancelClick()
        {
            dispatcher.Dispatch(DebugStarPanelEvent.Cancel);
        }

        public void OnOneStarClick()
        {
            dispatcher.Dispatch(DebugStarPanelEvent.OneStar);
        }

        public void OnTwoStarClick()
        {
            dispatcher.Dispatch(DebugStarPanelEvent.TwoStar);
        }

        public void OnThreeStarClick()
        {
            dispatcher.Dispatch(DebugStarPanelEvent.ThreeStar);
        }
    }
}
