/*
 * Tells the backend a grenade was spent by posting an empty body to spend/grenade, without
 * retaining the command. The reply is only logged: success and failure differ only in the log
 * text. Only a thrown exception raises a ResponseParsing server error.
 */
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using strange.extensions.command.impl;
using UnityEngine;
using Newtonsoft.Json;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ThrowGrenadeCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }
        
        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            vo.Command = "spend/grenade";
            vo.SetData(string.Empty);
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnBuyGrenade;
            backendService.Request(vo);
        }

        private void OnBuyGrenade(RequestVo vo)
        {

            try
            {
                Debug.Log("-RESPONSED-: Throw grenade response json: " + JsonConvert.SerializeObject(vo.Response));

                // An unsuccessful reply is neither reported nor raised as a server error; nothing
                // in this command responds to it except the log line.
                if (vo.Response.success)
                {
                    Debug.Log("Throw grenade success");
                }
                else
                {
                    Debug.Log("Throw grenade error");
                }
            }
            catch (System.Exception)
            {
                // The exception is dropped and no ReportError is dispatched, so only the generic
                // parsing error reaches listeners.
                this.dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }
    }
}
