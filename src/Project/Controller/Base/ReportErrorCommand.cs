/*
 * Sends an error report to the backend as a POST "report" request and logs the result when its
 * callback arrives. The payload bundles the error code, its source, the backend's recent requests
 * and the reporter's response data. For user-initiated reports it also shows a thank-you alert
 * whose confirmation quits the application. The request goes out before the alert opens, and the
 * command does not wait for the response.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Localization;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;
using Assets.Scripts.Project.Services.Enum;
using System;

namespace Assets.Scripts.Project.Controller.Base
{
    public class ReportErrorCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            // The event payload must be an ErrorReporter; any other type makes this cast throw.
            ErrorReporter errorReporter = (ErrorReporter)evt.data;

            var vo = new RequestVo();
            vo.Command = "report";

            // GetLastRequests adds the backend's recent request history, so the report carries
            // what was sent before the failure.
            var logVo = new ReportVo(errorReporter.Error, errorReporter.Source, backendService.GetLastRequests(), errorReporter.ReportResponse);
            vo.SetData(logVo);

            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnReport;

            backendService.Request(vo);

            // Only UserError shows the alert; other codes are reported without any visible
            // feedback.
            if (errorReporter.Error == ErrorCode.UserError)
            {
                var confirmPanelVo = new ConfirmPanelVo
                {
                    Name = "AlertPanel",
                    Description = localizationService.GetText("ThanksReport"),
                    OnConfirm = () => { Application.Quit(); }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanelVo);
            }
        }

        /// <summary>
        /// Only logs the outcome. Any exception while reading the response, such as a null Response
        /// when success is read, is caught and logged as a parsing error.
        /// </summary>
        private void OnReport(RequestVo vo)
        {
            try
            {

                Debug.Log("-RESPONSED-: Report response json: " + JsonConvert.SerializeObject(vo.Response));

                if (vo.Response.success)
                {
                    Debug.Log("Report success");
                }
                else
                {
                    Debug.Log("Report error");
                }
            }
            catch (Exception)
            {
                Debug.Log("Parsing error on report.");
            }
        }
    }
}
