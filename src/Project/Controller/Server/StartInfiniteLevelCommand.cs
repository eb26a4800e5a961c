/*
 * Asks the backend to start the current infinite level and loads it once the server agrees.
 * Execute posts the level id to level/infinite/start and retains the command. If the reply is
 * successful, the callback dispatches LoadInfiniteLevel with the level's environment type and
 * releases the command. Otherwise it raises and reports a server or parsing error and cancels the
 * command.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class StartInfiniteLevelCommand : EventCommand
    {
        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            var vo = new RequestVo();
            // infiniteLevelModel.CurrentLevel is read again in the callback, so it has to stay set
            // until the response arrives.
            var data = new StartLevelRequestVo(infiniteLevelModel.CurrentLevel.Id);
            vo.SetData(data);
            vo.Command = "level/infinite/start";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnStartInfineteResponse;
            backendService.Request(vo);

            Retain();
        }

        private void OnStartInfineteResponse(RequestVo vo)
        {
            string json = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Start response json: " + Newtonsoft.Json.JsonConvert.SerializeObject(vo.Response));
                json = vo.Data;

                // Only the success flag is checked; the response data is passed to the error
                // reporter but not otherwise read.
                if (vo.Response.success)
                {
                    this.dispatcher.Dispatch(GamePlayEvent.LoadInfiniteLevel, infiniteLevelModel.CurrentLevel.EnvironmentType);
                    // Release followed by return keeps the success path from reaching the Cancel
                    // at the end.
                    this.Release();
                    return;
                }
                else
                {
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerError);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.StartLevel, json, vo.Response));
                }
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                // The reporter receives only the exception's message, not the exception object.
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.StartLevel, json, e.Message));
            }

            // Ends the retained command on both failure paths: an unsuccessful reply or a thrown
            // exception.
            this.Cancel();
        }
    }
}
