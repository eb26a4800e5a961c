/*
 * Turns settings panel input into SettingsPanelEvents on the view's own dispatcher, which the
 * mediator listens to. The mediator in turn writes the exposed labels and toggles the exposed
 * objects. Both the back button and the Escape key raise Back.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.View;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Settings
{
    public class SettingsPanelView : ModelView, IPanelView
    {
        public GameObject DebugButton;
        public GameObject GameCenterButton;
        public GameObject QualityBars;
        public TextMeshProUGUI Version;
        public TextMeshProUGUI UserId;

        public IPanelVo vo { get; set; }

        /// <summary>
        /// Explicit interface member returning the base dispatcher, so panel management and the
        /// mediator share one dispatcher.
        /// </summary>
        IEventDispatcher IPanelView.dispatcher
        {
            get { return base.dispatcher; }
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.Back);
        }

        public void OnResetClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.Reset);
        }

        public void OnDebugClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.Debug);
        }

        public void OnSendMailClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.SendMail);
        }
        
        [UsedImplicitly]
        private void Update()
        {
            // GetKeyDown is true only in the frame of the press, so each Escape press raises one
            // Back event.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                dispatcher.Dispatch(SettingsPanelEvent.Back);
            }
        }
    }
}
