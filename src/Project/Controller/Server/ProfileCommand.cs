/*
 * Fetches the player's profile. Execute posts an empty profile request behind the loading panel,
 * and OnProfile closes the panel and dispatches ProfileSuccess with the parsed ProfileResponseVo,
 * or ProFileFailed.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Project.Controller.Server
{
    public class ProfileCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public IPlayerModel playerModel { set; get; }

        public override void Execute()
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            RequestVo vo = new RequestVo();
            // The profile request sends no fields; an empty string is set as its data.
            vo.SetData(string.Empty);
            vo.Command = "profile";
            vo.Type = Assets.Scripts.Project.Services.Enum.RequestType.POST.ToString();
            vo.Callback += OnProfile;
            backendService.Request(vo);
        }

        private void OnProfile(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);

            try
            {
                Debug.Log("-RESPONSED-: Profile response json: " + JsonConvert.SerializeObject(vo.Response));

                if (vo.Response.success)
                {
                    Debug.Log("Profile success");
                    // The data is parsed only on success, so a failed reply never reaches GetData.
                    var data = vo.Response.GetData<ProfileResponseVo>();
                    var json = JsonConvert.SerializeObject(data);

                    dispatcher.Dispatch(ServerResponseEvent.ProfileSuccess, data);
                }
                else
                {
                    dispatcher.Dispatch(ServerResponseEvent.ProFileFailed);
                    Debug.Log("Profile error");
                }

            }
            catch (Exception)
            {
                // Unlike the other server commands here, a parsing exception dispatches only
                // ServerError, with no error report and no ProFileFailed.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }
    }
}
