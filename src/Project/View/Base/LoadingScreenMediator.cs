/*
 * Sets up the loading screen when it registers: it clears the top bar by sending an empty element
 * list, unloads unused assets, and fills the user id and app version labels. The view's report
 * button is turned into an error report.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.TopBar;
using DG.Tweening;
using System;
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class LoadingScreenMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public LoadingScreenView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LoadingEvent.Report, OnReport);
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] {});
            
            Resources.UnloadUnusedAssets();
            
            // PlayerPrefs.GetInt returns 0 when no UserId key is stored, so the label then reads
            // User: 0.
            view.UserId.text = "User: " + PlayerPrefs.GetInt("UserId");
            view.Version.text = "Version: " + Application.version;
        }

        private void OnReport(IEvent payload)
        {
            // The report is tagged as a user error from the loading source and carries no message
            // text.
            dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UserError, ErrorSource.Loading, string.Empty));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LoadingEvent.Report, OnReport);
        }
    }
}
