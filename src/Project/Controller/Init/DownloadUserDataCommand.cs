/*
 * Fetches the user's whole starting state from the backend with one GET request for the "init"
 * command, loads it into the models and then starts the game. Execute sends the request and
 * retains the command. OnUserDataLoaded is registered as the request callback. That callback
 * either reports an unsuccessful response, or reads an InitVo and feeds each section into its
 * model in a fixed order, then initialises purchasing, applies the saved quality level and
 * dispatches StartGame. Every path through the callback ends in Release.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Shop;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class DownloadUserDataCommand : EventCommand
    {

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public ITrooperModel trooperModel { get; set; }

        [Inject] public IItemModel itemModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IBackendService backendService { get; set; }

        [Inject] public IPurchaseModel purchaseModel { get; set; }

        [Inject] public IWalletModel walletModel { get; set; }

        [Inject] public IShopModel shopModel { get; set; }

        [Inject] public IDailyRewardModel dailyRewardModel { get; set; }

        [Inject] public IConfigModel configModel { get; set; }

        [Inject] public IAdService adService { get; set; }

        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject] public IPurchaseService purchaseService { get; set; }

        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive after Execute returns, so OnUserDataLoaded can still
            // dispatch events and end the command with Release.
            LoadUserData();
            Retain();
        }

        private void LoadUserData()
        {
            RequestVo requestVo = new RequestVo();
            // The init request has an empty payload; only Command and Type tell the server what to
            // return.
            requestVo.SetData(string.Empty);
            requestVo.Command = "init";
            requestVo.Type = RequestType.GET.ToString();
            requestVo.Callback += OnUserDataLoaded;
            backendService.Request(requestVo);
        }

        private void OnUserDataLoaded(RequestVo vo)
        {
            // Declared outside the try so the catch block can report whatever request data was
            // read before the failure; it stays empty if the exception is thrown before vo.Data is
            // read.
            string ErrorData = string.Empty;
            try
            {
                Debug.Log("-RESPONSED-: OnUserDataLoaded response json: " + JsonConvert.SerializeObject(vo.Response));
                ErrorData = vo.Data;

                // A response the server marks as unsuccessful is reported with its data and the
                // raw response, and the command ends without touching any model.
                if (!vo.Response.success)
                {
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(Enums.ErrorCode.UnSuccessful, Enums.ErrorSource.Init, ErrorData, vo.Response));
                    Release();
                    return;
                }

                var responseData = vo.Response.GetData<InitVo>();
                // Most models are reset before they load. playerModel is loaded twice: first with
                // settings here, and later with user data, with no reset between the two loads.
                playerModel.Reset();
                playerModel.Load(responseData.SettingsData);

                configModel.Reset();
                configModel.Load(responseData.ConfigData);

                dailyRewardModel.Reset();
                dailyRewardModel.Load(responseData.DailyRewardData);

                // The ad service is loaded from the same response but has no Reset call before its
                // Load.
                adService.Load(responseData.AdServiceData);

                itemModel.Reset();
                itemModel.Load(responseData.ItemData);

                missionModel.Reset();
                missionModel.Load(responseData.MissionData);

                infiniteLevelModel.Reset();
                infiniteLevelModel.Load(responseData.InfiniteLevelData);

                trooperModel.Reset();
                trooperModel.Load(responseData.TrooperData);

                // Second load into playerModel, after the trooper model is filled; the settings
                // from the first load are not reset before it.
                playerModel.Load(responseData.UserData);

                // purchaseModel and shopModel are both loaded from PurchaseData, but only
                // shopModel is reset first.
                purchaseModel.Load(responseData.PurchaseData);

                shopModel.Reset();
                shopModel.Load(responseData.PurchaseData);

                walletModel.Reset();
                // walletModel.Load takes no response data, so the wallet is filled from the
                // model's own source, not from this init response.
                walletModel.Load();

                purchaseService.Init();

                // Settings.Quality comes from the settings loaded at the top of this method and is
                // cast to the int index that QualitySettings.SetQualityLevel takes.
                QualitySettings.SetQualityLevel((int)playerModel.Settings.Quality);

                // StartGame is dispatched before the loading panel is closed; CloseLoadingPanel
                // carries false as its payload.
                dispatcher.Dispatch(SystemEvent.StartGame);
                dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, false);

                Release();
            }
            catch (System.Exception ex)
            {
                // Any exception while parsing or loading is reported as a parsing error, including
                // one thrown by a model part way through. Models loaded before it keep their new
                // data, and the command is still released.
                dispatcher.Dispatch(SystemEvent.ServerError, Enums.ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(Enums.ErrorCode.ResponseParsing, Enums.ErrorSource.Init, ErrorData, ex));
                Release();
            }
        }
    }
}
