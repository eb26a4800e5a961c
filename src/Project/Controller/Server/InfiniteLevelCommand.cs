/*
 * Sends the current run's kill tallies and combo list from the game model to the
 * level/infinite/checkpoint endpoint, and only logs or reports the result. No loading panel is
 * shown and no model is changed by the reply.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Project.Services.Vo.Request;

namespace Assets.Scripts.Project.Controller.Server
{
    public class InfiniteLevelCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            // Values are read when Execute runs, so the checkpoint reflects the model at that
            // moment, not when the reply arrives.
            int deadEnemyCount = gameModel.DeadEnemyCount;
            int deadCivilCount = gameModel.DeadCivilCount;
            List<ComboVo> comboList = gameModel.ComboList;
            int deadTruckCount = gameModel.DeadTruckCount;

            InfiniteLevelCheckpointRequestVo vo = new InfiniteLevelCheckpointRequestVo(deadEnemyCount, deadCivilCount, comboList, deadTruckCount);
            RequestVo requestVo = new RequestVo();
            requestVo.Command = "level/infinite/checkpoint";
            requestVo.SetData(vo);
            requestVo.Type = Services.Enum.RequestType.POST.ToString();
            requestVo.Callback += OnInfiniteLevel;

            backendService.Request(requestVo);
        }


        private void OnInfiniteLevel(RequestVo vo)
        {
            string payload = string.Empty;
            try
            {
                Debug.Log("-RESPONSED-: Infinite level response json: " + JsonConvert.SerializeObject(vo.Response));

                payload = vo.Data;
                // Success needs no action beyond the log; the response data is never parsed.
                if (vo.Response.success)
                {
                    Debug.Log("Infinite check success");
                }
                else
                {
                    Debug.Log("Infinite check  error");
                    // A rejected checkpoint only triggers an error report carrying the request
                    // payload and the response.
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, Enums.ErrorSource.ThrowGrenade, payload, vo.Response));
                }
            }
            catch (Exception e)
            {
                // An exception, including one from serializing the response for the log,
                // dispatches a server error as well as the report.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, Enums.ErrorSource.ThrowGrenade, payload, e));
            }
        }
    }
}
