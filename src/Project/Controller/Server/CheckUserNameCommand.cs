/*
 * Sends a user name to the backend's changeName command and passes the server's answer on. Execute
 * takes the name string from the event data and opens the loading panel. OnCheckUserName closes
 * the panel, parses a CheckUserNameResponseVo and dispatches CheckUserNameSuccess with it when the
 * reply succeeds. An unsuccessful reply is only logged, so listeners get no event. An exception is
 * logged and raised as a parsing server error.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Project.Controller.Server
{
    public class CheckUserNameCommand : EventCommand
    {
        #region Services 
        [Inject]
        public IBackendService backendService { get; set; }
        #endregion services

        public override void Execute()
        {
            // evt.data must be a string or null; a null name passes the cast and is sent as Name.
            var name = (string)evt.data;
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel,true);

            var request = new RequestVo();
            var requestData = new CheckUserNameRequestVo() { Name = name };
            request.SetData(requestData);
            request.Command = "changeName";
            request.Type = RequestType.POST.ToString();
            request.Callback += OnCheckUserName;
            backendService.Request(request);
        }

        private void OnCheckUserName(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            try
            {
                Debug.Log($"-RESPONSED-: Check user name response json: {JsonConvert.SerializeObject(vo.Response)}");
                // The response is parsed before success is checked, so an exception here goes to
                // the catch block even on an unsuccessful reply.
                var response = vo.Response.GetData<CheckUserNameResponseVo>();

                if (vo.Response.success)
                {
                    Debug.Log($"Check user name success");
                    dispatcher.Dispatch(ServerEvent.CheckUserNameSuccess, response);
                }
                else {
                    // No event is dispatched on this path, so listeners waiting for
                    // CheckUserNameSuccess hear nothing.
                    Debug.Log("Check user name error");
                }
            }
            catch (Exception e)
            {
                Debug.Log("Check user name error : " + e);
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }
    }
}
