/*
 * Reports the end of an infinite-mode run to the backend and holds the command open until the
 * reply arrives. Execute reads the finish time, the dead enemy, civilian and truck counts and the
 * combo list from gameModel. It posts them to level/infinite/finish and then calls Retain. The
 * callback stores the response data on gameModel. On success it releases the command; otherwise it
 * reports a server error, dispatches Failed and cancels.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Newtonsoft.Json;
using System;
using UnityEngine;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Services.Enum;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class ServerInfiniteLevelFinishCommand : EventCommand
    {
        //Services
        [Inject] public IBackendService backendService { get; set; }

        [Inject] public IGameModel gameModel { get; set; }

        [Inject] public ISceneModel sceneModel { get; set; }

        private bool _cancel;

        public override void Execute()
        {
            var time = gameModel.FinishTime;
            // The checkpoint's "remaining" values are filled from the model's dead counts.
            var remainingEnemy = gameModel.DeadEnemyCount;
            var remainingCivil = gameModel.DeadCivilCount;
            var comboList = gameModel.ComboList;
            var remainingTruck = gameModel.DeadTruckCount;
            var checkpoint = new InfiniteLevelCheckpointRequestVo(remainingEnemy, remainingCivil, comboList, remainingTruck);
            var vo = new RequestVo();
            var data = new InfiniteLevelFinishRequestVo(time, 3, checkpoint);
            vo.SetData(data);
            vo.Command = "level/infinite/finish";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnLevelFinishFailed;

            backendService.Request(vo);

            // Retain keeps StrangeIoC from treating the command as finished when Execute returns.
            // Release then lets a sequence continue, and Cancel stops it.
            Retain();
        }

        public void OnLevelFinishFailed(RequestVo vo)
        {
            try
            {
                Debug.Log("-RESPONSED-: Finish response json: " + JsonConvert.SerializeObject(vo.Response));

                var data = vo.Response.GetData<InfiniteLevelFinishResponseVo>();
                // Stored before success is checked, so an unsuccessful reply that still parses
                // also overwrites InfiniteFinishVo.
                gameModel.InfiniteFinishVo = data;

                if (vo.Response.success)
                {
                    Release();
                    return;
                }

                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.UnSuccessful);
                dispatcher.Dispatch(GamePlayEvent.Failed);
            }
            catch (Exception)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(GamePlayEvent.Failed);
            }
            // Reached on both the unsuccessful and the exception paths, never after a successful
            // Release.
            Cancel();
        }
    }
}
