/*
 * Debug panel view whose button methods each dispatch one DebugScreenEvent on its local dispatcher
 * for DebugScreenMediator to handle. OnCancel alone acts on its own and destroys the panel without
 * sending any event.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class DebugScreenView : strange.extensions.mediation.impl.EventView, IPanelView
    {
        public IPanelVo vo { get; set; }

        /// <summary>
        /// This explicit IPanelView implementation exposes the same local dispatcher that the
        /// button methods use.
        /// </summary>
        IEventDispatcher IPanelView.dispatcher
        {
            get { return dispatcher; }
        }

        public void OnSuccess()
        {
            dispatcher.Dispatch(DebugScreenEvent.Success);
        }

        public void OnFail()
        {
            dispatcher.Dispatch(DebugScreenEvent.Fail);
        }

        public void OnDie()
        {
            dispatcher.Dispatch(DebugScreenEvent.Die);
        }
        
        public void OnUnlockAllLevels()
        {
            dispatcher.Dispatch(DebugScreenEvent.UnlockAll);
        }

        public void OnCancel()
        {
            Destroy(gameObject);
        }
    }
}
