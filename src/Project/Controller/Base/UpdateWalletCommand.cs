/*
 * Fetches the player's wallet from the backend with a GET on the wallet command. When the server
 * reports success, it rebuilds the injected wallet model from the returned currency list. Execute
 * only sends the request. OnResponse runs later through the request's callback and is the only
 * place the model changes.
 */
using System;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using JetBrains.Annotations;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class UpdateWalletCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        public override void Execute()
        {
            // The request carries no payload, and the callback is attached before Request so the
            // response can reach OnResponse.
            RequestVo vo = new RequestVo();
            vo.Command = "wallet";
            vo.SetData(string.Empty);
            vo.Type = RequestType.GET.ToString();
            vo.Callback += OnResponse;
            backendService.Request(vo);
        }

        private void OnResponse(RequestVo vo)
        {
            try
            {
                Debug.Log("-RESPONSED-: Wallet response json: " + JsonConvert.SerializeObject(vo.Response));
                // Data is parsed before success is checked, so a malformed body on a failed call
                // also lands in the catch, which only logs.
                WalletResponseVo data = vo.Response.GetData<WalletResponseVo>();

                if (vo.Response.success)
                {
                    // The model is reset first so currencies missing from the response do not keep
                    // old totals.
                    walletModel.Reset();
                    foreach (CurrencyVo item in data.Wallet)
                    {
                        // The stored total is the base amount plus the purchased amount; for
                        // example, Amount 100 and PurchasedAmount 20 store 120.
                        walletModel.Add(item.CurrencyType, item.Amount + item.PurchasedAmount);
                    }
                }
                else
                {
                    Debug.Log("Getting wallet unsuccessful");
                }
            }
            catch (Exception)
            {
                Debug.Log("Parsing error on report.");
            }
        }
    }
}
