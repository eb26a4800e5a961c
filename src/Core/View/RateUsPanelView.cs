/*
 * Turns the panel's two button clicks into local Rate and Cancel events for its mediator; vo holds
 * whatever data the panel was opened with.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View
{
    public class RateUsPanelView : EventView, IPanelView
    {
        public IPanelVo vo { get; set; }

        public void OnRateClick()
        {
            dispatcher.Dispatch(RateUsPanelEvent.Rate);
        }

        public void OnCancelClick()
        {
            dispatcher.Dispatch(RateUsPanelEvent.Cancel);
        }
    }
}
