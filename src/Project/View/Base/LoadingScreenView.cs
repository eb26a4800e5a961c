/*
 * Loading screen view holding the progress bar, the two labels and the report button object. Its
 * report button forwards a LoadingEvent.Report to LoadingScreenMediator.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Base
{
    public class LoadingScreenView : strange.extensions.mediation.impl.EventView
    {
        public Image Bar;
        public TextMeshProUGUI Version;
        public TextMeshProUGUI UserId;
        public GameObject Report;
        private Coroutine _reportCoroutine;

        protected override void Start()
        {
            base.Start();
            // After base.Start, this stops and clears the stored report coroutine when one is set,
            // and otherwise returns at once.
            if (_reportCoroutine == null)
                return;

            StopCoroutine(_reportCoroutine);
            _reportCoroutine = null;
        }
        
        public void OnReport()
        {
            dispatcher.Dispatch(LoadingEvent.Report);
        }
    }
}
