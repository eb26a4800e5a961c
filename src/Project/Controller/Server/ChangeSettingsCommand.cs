/*
 * Sends the player's current settings to the backend and handles the reply. Execute posts
 * playerModel.Settings, cast to SettingsVo, to the usersettings command. OnSettingChanged only
 * logs on success. On an unsuccessful reply or an exception, it dispatches a server error and an
 * error report. No local state is changed in any of these cases.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ChangeSettingsCommand : EventCommand
    {
        #region Models 
        #endregion Models

        #region Services 
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }

        #endregion services

        public override void Execute()
        {      
            var request = new RequestVo();
            // The explicit cast throws InvalidCastException if Settings holds a different type,
            // before any request is made.
            var settings = (SettingsVo)playerModel.Settings;
            request.SetData(settings);
            request.Command = "usersettings";
            request.Type = RequestType.POST.ToString();
            request.Callback += OnSettingChanged;
            backendService.Request(request);
        }

        private void OnSettingChanged(RequestVo vo)
        {
            // Starts empty so the error report still has a value if an exception happens before
            // vo.Data is read.
            string data = string.Empty;
            try
            {
                Debug.Log($"-RESPONSED-: Change settings response json: {JsonConvert.SerializeObject(vo.Response)}");
                data = vo.Data;

                if (vo.Response.success)
                {

                    Debug.Log("Successfully settings changed");                    

                }
                else
                {
                    // An unsuccessful reply raises ServerError with the ServerError code, but it
                    // is reported as UnSuccessful together with the raw data and the response.
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerError);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.Settings, data, vo.Response));
                }
            }
            catch (Exception e)
            {
                // Parsing failures use the ResponseParsing code for both the server error and the
                // report.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.Settings, data, e));
            }
        }
    }
}
