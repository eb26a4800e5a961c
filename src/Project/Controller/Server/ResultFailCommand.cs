/*
 * Reports a failed level to the backend and announces the result. Execute posts an empty body to
 * level/result/fail and retains the command until OnResultResponse runs. That callback dispatches
 * LevelFailed, then checks the response code; any code other than 405 is raised and reported as a
 * data difference. Release at the end of the callback ends the retained command on every path.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ResultFailCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            FinishRequest();

            Retain();
        }

        private void FinishRequest()
        {
            var vo = new RequestVo();
            vo.SetData(string.Empty);
            vo.Command = "level/result/fail";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnResultResponse;
            backendService.Request(vo);
        }

        private void OnResultResponse(RequestVo vo)
        {
            string json = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Finish response json: " + Newtonsoft.Json.JsonConvert.SerializeObject(vo.Response));

                // Dispatched before the code check, so LevelFailed listeners, including
                // QuitLevelCommand's lobby return, run even when the reply code is unexpected.
                dispatcher.Dispatch(ServerResponseEvent.LevelFailed);

                json = vo.Data;

                // 405 is the only code this endpoint treats as success; every other code goes to
                // the data-difference branch.
                if (vo.Response.responseCode == 405)
                {
                    Debug.Log("Success.");
                }
                else
                {
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.DataDifference);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.DataDifference, ErrorSource.FinishLevel, json, vo.Response));
                }
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.FinishLevel, json, e));
            }

            // Placed outside the try so the retained command is released whether or not the
            // callback threw.
            this.Release();
        }
    }
}
