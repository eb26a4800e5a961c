/*
 * Requests a top list for one level from the backend and loads the result into the top list model.
 * Execute shows the loading panel and posts the request. OnTopList hides the panel and then
 * branches three ways. On success it loads the model and dispatches TopListSuccess. On a
 * server-side failure it dispatches TopListFailed. On any exception it dispatches a server error
 * with the response-parsing code.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.TopList;
using Newtonsoft.Json;
using System;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class TopListCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }
        [Inject]
        public ITopListModel topListModel { get; set; }
        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }
        public int LevelId { get; set; }
        public override void Execute()
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            // The event payload must be a boxed int level id; any other type throws here.
            int levelId = (int) evt.data;
            RequestVo vo = new RequestVo();
            TopListRequestVo requestVo = new TopListRequestVo(5, levelId);
            vo.SetData(requestVo);
            vo.Command = "toplist";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnTopList;
            backendService.Request(vo);
        }
        private void OnTopList(RequestVo vo)
        {
            // The panel is closed before anything that can throw, so it is hidden on every
            // response path.
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);

            try
            {
                Debug.Log(("-RESPONSED-: Top list response json: " + JsonConvert.SerializeObject(vo.Response)));
                if (vo.Response.success)
                {
                    Debug.Log("Top list success");

                    TopListResponseVo topListResponseVo = vo.Response.GetData<TopListResponseVo>();
                    string responseJson = JsonConvert.SerializeObject(topListResponseVo);
                    // The model is loaded before TopListSuccess is dispatched, so listeners see
                    // the new data. If Load throws, the catch reports a parsing error and no
                    // success event is sent.
                    topListModel.Load(topListResponseVo);
                    dispatcher.Dispatch(ServerResponseEvent.TopListSuccess);
                }
                else
                {
                    dispatcher.Dispatch(ServerResponseEvent.TopListFailed);
                    Debug.Log("Top list  error");
                }
            }
            catch (Exception)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }
    }
}
