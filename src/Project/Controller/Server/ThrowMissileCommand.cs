/*
 * Tells the backend a missile was spent by posting an empty body to spend/missile, without
 * retaining the command. The callback logs the reply. An unsuccessful reply is reported through
 * ReportError without a ServerError. A thrown exception raises ResponseParsing and is reported as
 * well.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using strange.extensions.command.impl;
using System;
using Assets.Scripts.Project.Enums;
using UnityEngine;
using Newtonsoft.Json;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.Model.Result;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ThrowMissileCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }
        
        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            vo.Command = "spend/missile";
            vo.SetData(string.Empty);
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnThrowMissile;
            backendService.Request(vo);
        }

        private void OnThrowMissile(RequestVo vo)
        {
            // Starts empty so the reporter still gets a value when the exception comes from the
            // log line before vo.Data is read.
            string json = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Throw missile response json: " + JsonConvert.SerializeObject(vo.Response));
                json = vo.Data;

                // Only the success flag picks the branch; the response itself goes to the reporter
                // and is not read here.
                if (vo.Response.success)
                {
                    Debug.Log("Throw missile success");
                    
                }
                else
                {
                    Debug.Log("Throw missile error");
                    // The failure is reported with the request data and the response, but unlike
                    // the catch below it raises no ServerError.
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.ThrowGrenade, json, vo.Response));
                }
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.ThrowGrenade, json, e));
            }
        }
    }
}
