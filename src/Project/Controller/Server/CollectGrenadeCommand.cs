/*
 * Tells the backend that a grenade was collected. On a successful reply it dispatches
 * ItemCollected with a grenade CollectData. The request is posted to collect/grenade with an empty
 * string as its data. Unsuccessful replies are logged and reported. Exceptions are tracked, raised
 * as a server error, reported and then rethrown.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class CollectGrenadeCommand : EventCommand
    {
        #region Models 
        #endregion Models
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }

        #region Services 

        #endregion Services

        public override void Execute()
        {
            var request = new RequestVo();
            request.Command = "collect/grenade";
            // The command reads no event data, so the payload is always an empty string.
            request.SetData(string.Empty);
            request.Type = RequestType.POST.ToString();
            request.Callback += OnCollectGrenade;
            backendService.Request(request);
        }

        private void OnCollectGrenade(RequestVo vo)
        {
            string data = string.Empty;
            try
            {
                Debug.Log($"-RESPONSED-: Collect grenade response json: {JsonConvert.SerializeObject(vo.Response)}");
                data = vo.Data;

                if (vo.Response.success)
                {

                    Debug.Log($"Collect grenade success");
                    // Id is left empty; only the Grenade type tells listeners what was collected.
                    var collectData = new CollectData()
                    {
                        Type = CollectibleType.Grenade,
                        Id = string.Empty
                    };
                    dispatcher.Dispatch(GamePlayEvent.ItemCollected, collectData);
                }
                else
                {
                    Debug.Log("Collect grenade error");
                    // Unsuccessful replies are reported with the raw data and the response, but no
                    // ServerError is raised.
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.CollectGrenade, data, vo.Response));
                }
            }
            catch (Exception e)
            {
                trackingService.Event("CollectGrenade", "ErrorParsing");
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.CollectGrenade, data, e));
                // After the tracking and error events are dispatched, the exception is rethrown,
                // so it also propagates to whatever invoked this callback.
                throw;
            }
        }
    }
}
