/*
 * Submits a finished level's results to the backend and applies the server's verdict.
 * FinishRequest builds the request from the level id, the collected medal indices and the result
 * model's kill and quest counts. Execute retains the command until OnFinishResponse runs. A 404
 * reply counts as a completed level: the callback stores a new ResultVo, dispatches
 * ResultSuccessResponsed, updates XP and gives any found item to a trooper. A 405 reply counts as
 * a failed level, any other code as a data difference, and Release runs on every path.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using strange.extensions.command.impl;
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ResultSuccessCommand : EventCommand
    {
        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        public override void Execute()
        {
            FinishRequest();
            Retain();
        }

        private void FinishRequest()
        {
            // The medal list sent is read back from this ResultVo after the game model's
            // MedalIndexList is set as its CollectedIndexList.
            var result = new ResultVo();
            result.CollectedIndexList = this.gameModel.MedalIndexList;

            var data = new ResultRequestVo();
            // missionModel.CurrentLevel must be set before this command runs, or this line throws
            // and no request is sent.
            data.LevelId = missionModel.CurrentLevel.Id;
            data.MedalIndexList = result.MedalIndexList;
            data.DeadCivil = resultModel.CivilDead;
            data.DeadEnemy = resultModel.EnemyDead;
            data.CompletedQuest = resultModel.QuestCompleted;

            var vo = new RequestVo();
            vo.SetData(data);
            vo.Command = "level/result/success";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnFinishResponse;
            backendService.Request(vo);
        }

        private void OnFinishResponse(RequestVo vo)
        {
            string json = string.Empty;

            try
            {

                Debug.Log("-RESPONSED-: Finish response json: " + JsonConvert.SerializeObject(vo.Response));

                // The data is parsed before the code is checked; if parsing throws, the catch
                // reports ResponseParsing whatever the code was.
                var resultResponse = vo.Response.GetData<ResultResponseVo>();
                json = vo.Data;

                // 404 is the code this endpoint uses for a completed level.
                if (vo.Response.responseCode == 404)
                {
                    Debug.Log("Succesfully finished level.");

                    var result = new ResultVo(resultResponse.Score, resultResponse.Star, resultResponse.IsLevelCompleted, resultResponse.LevelId,
                        resultResponse.MedalCount, resultResponse.MedalIndexList);

                    // The level object is looked up by the server's LevelId, not taken from
                    // missionModel.CurrentLevel.
                    result.Level = this.missionModel.GetLevelById(result.LevelId);

                    resultModel.Add(result);
                    // Dispatched after the result has been added to resultModel; the XP update and
                    // the item grant run after this dispatch.
                    dispatcher.Dispatch(ServerResponseEvent.ResultSuccessResponsed);
                    this.configModel.UpdateXp(resultResponse.EarnedXp, resultResponse.NextUserLevel);

                    // For example, an InventoryId of 0 skips the grant, while an id of 12 is
                    // attached to the trooper found by TrooperKey.
                    if (resultResponse.InventoryId != 0)
                    {
                        // Item has been found
                        teamModel.AddWithInventoryId(trooperModel.GetByKey(resultResponse.TrooperKey), resultResponse.InventoryId);
                        Debug.Log("New Item added to trooper " + resultResponse.TrooperKey + " with inventory id: " + resultResponse.InventoryId);
                    }
                }
                else if(vo.Response.responseCode == 405)
                {
                    // A 405 reply dispatches LevelFailed but adds nothing to resultModel.
                    dispatcher.Dispatch(ServerResponseEvent.LevelFailed);
                    Debug.Log("Level failed.");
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

            // Placed outside the try so every branch, including a parse failure, ends the retained
            // command.
            this.Release();
        }
    }
}
