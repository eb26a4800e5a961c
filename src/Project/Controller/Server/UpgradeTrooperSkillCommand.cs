/*
 * Asks the backend to upgrade one skill of the currently selected trooper and reports the outcome.
 * Execute freezes the trooper view, shows the loading panel, records a tracking event and posts
 * the trooper key with the skill type. OnTrainTrooper undoes those UI changes first. It then
 * either tracks and dispatches success, or reports an error carrying the sent request data
 * together with the failed response or the caught exception.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Trooper;
using Newtonsoft.Json;
using System;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Server
{
    public class UpgradeTrooperSkillCommand : EventCommand
    {
        [Inject]
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        /// <summary>
        /// The skill type is kept from Execute because the response callback only receives the
        /// request, and TrainSuccess must carry the same skill type.
        /// </summary>
        private SkillValueType _type;


        public override void Execute()
        {
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);
            _type = (SkillValueType) evt.data;

            // The tracking label is the selected trooper's key; the response handler reads
            // teamModel.Selected again rather than a stored key.
            trackingService.Event("Upgrade", "Started", teamModel.Selected.TrooperKey);
            
            RequestVo vo = new RequestVo();
            UpgradeTrooperRequestVo requestVo = new UpgradeTrooperRequestVo(teamModel.Selected.TrooperKey, _type);
            vo.SetData(requestVo);
            vo.Command = "trooper/upgrade";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnTrainTrooper;
            backendService.Request(vo);
        }

        private void OnTrainTrooper(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            // This starts empty so the error report still has a value if the log line below throws
            // before the request data is read.
            string requestJson = string.Empty;

            try
            {
                UnityEngine.Debug.Log(("-RESPONSED-: Train trooper response json: " + JsonConvert.SerializeObject(vo.Response)));
                requestJson = vo.Data;

                if (vo.Response.success)
                {
                    trackingService.Event("Upgrade", "Completed", teamModel.Selected.TrooperKey);
                    dispatcher.Dispatch(ServerResponseEvent.TrainSuccess, _type);
                    UnityEngine.Debug.Log("UpgradeTrooper");
                }
                else
                {
                    trackingService.Event("Upgrade", "Error", teamModel.Selected.TrooperKey);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.UpgradeTrooper, requestJson, vo.Response));
                }
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                // A parsing failure sends both a generic server error and a detailed report with
                // the exception.
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.UpgradeTrooper, requestJson, ex));
            }
        }
    }
}
