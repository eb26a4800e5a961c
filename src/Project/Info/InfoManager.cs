/*
 * `InfoManager` raises `ShowInfo` on its own dispatcher. The mediator turns that into a request
 * for an info panel that carries the view's highlight entries and its trooper-screen flag.
 * Gameplay is paused by dispatching a time scale of 0, and the panel's close callback dispatches 1
 * to resume.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Info;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Info
{
    public class InfoManager : EventView
    {
        /// <summary>
        /// Passed through to the panel unchanged as `isTrooperScreen`.
        /// </summary>
        public bool isTrooperScreen = false;

        /// <summary>
        /// One entry per highlighted spot, handed to the panel as the same array reference.
        /// </summary>
        public InfoObjects[] InfoObjects;
 
        public void ShowInfo() {
            dispatcher.Dispatch(InfoManagerEvent.ShowInfo);
        }
    }

    public class InfoManagerMediator : EventMediator
    {
        [Inject]
        public InfoManager view { get; set; }

        public override void OnRegister()
        {
            // The listener goes on the view's dispatcher, because `ShowInfo` is dispatched there,
            // not on the mediator's dispatcher.
            view.dispatcher.AddListener(InfoManagerEvent.ShowInfo, OnShowInfo);
        }

        void OnShowInfo(IEvent payload)
        {
            var infoPanelVo = new InfoPanelVo()
            {
                Name = "InfoPanel",
                NotCancellable = true,
                InfoObjects = view.InfoObjects,
                isTrooperScreen = view.isTrooperScreen,
                OnClose = OnInfoClose,
            };
            // The panel opens before the time scale drops. Resuming happens only through
            // `OnInfoClose`, which is set as the panel's `OnClose` above.
            dispatcher.Dispatch(ScreenEvent.OpenPanel, infoPanelVo);
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);            
        }
                
        void OnInfoClose(){
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfoManagerEvent.ShowInfo, OnShowInfo);
        }
    }
}
