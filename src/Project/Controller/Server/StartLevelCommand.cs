/*
 * Starts the current mission level on the server, charges its cost locally and loads it. Execute
 * posts the level id to level/start and retains the command. On a successful reply the callback
 * withdraws the cost from the wallet, saves, dispatches LevelStartSuccess, loads the level's
 * environment and releases the command. An unsuccessful reply dispatches LevelStartFailed and
 * raises and reports a server error. That path and a thrown exception both end with Cancel.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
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
    public class StartLevelCommand : EventCommand
    {
        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        public override void Execute()
        {
            var vo = new RequestVo();
            var data = new StartLevelRequestVo()
            {
                Level = missionModel.CurrentLevel.Id
            };
            vo.SetData(data);
            vo.Command = "level/start";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnStartResponse;
            // The callback reads missionModel.CurrentLevel again for the cost and environment, so
            // it must not change while the request is pending.
            backendService.Request(vo);

            Retain();
        }

        private void OnStartResponse(RequestVo vo)
        {
            string json = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Start response json: " + Newtonsoft.Json.JsonConvert.SerializeObject(vo.Response));
                json = vo.Data;

                if (vo.Response.success)
                {
                    // If Withdraw returns false, only a warning is logged; the save, the success
                    // event and the level load below still run.
                    if (!this.walletModel.Withdraw(missionModel.CurrentLevel.Cost))
                    {
                        Debug.LogWarning("You don't have enough coin to start with these selections.");
                    }

                    // Dispatched after the withdraw, so the save happens after the wallet change.
                    this.dispatcher.Dispatch(BaseGameEvent.SaveGame);
                    this.dispatcher.Dispatch(ServerResponseEvent.LevelStartSuccess);
                    this.dispatcher.Dispatch(GamePlayEvent.LoadLevel, missionModel.CurrentLevel.EnvironmentType);

                    this.Release();
                    return;
                }
                else
                {
                    // Only an unsuccessful reply dispatches LevelStartFailed; a thrown exception
                    // raises the parsing error without it.
                    this.dispatcher.Dispatch(ServerResponseEvent.LevelStartFailed);
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerError);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.StartLevel, json, vo.Response));
                }
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.StartLevel, json, e.Message));
            }

            // Reached only by the two failure paths, because the success branch returns right
            // after Release.
            this.Cancel();
        }
    }
}
