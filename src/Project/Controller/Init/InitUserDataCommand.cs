/*
 * Sets up a local player's data and then opens the lobby, but only on the third and later
 * executions of this command. New users get a starting wallet, a team of eight troopers and a zero
 * result for every mission level, which is saved at once. Returning users have their wallet loaded
 * instead. Both paths then load team and results, set the current mission level from the results,
 * initialise ads from a fixed list, and start a coroutine on the context view that loads the lobby
 * after one second.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Adapters;
using Assets.Scripts.Service.Ad.Interfaces;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Controller.Init
{
    public class InitUserDataCommand : EventCommand
    {
        /// <summary>
        /// Static, so the count is shared by every instance and kept across executions for the life
        /// of the process; nothing here resets it.
        /// </summary>
        static int _callCount = 0;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject] public ISceneModel sceneModel { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public ITrooperModel trooperModel { get; set; }

        [Inject] public ITeamModel teamModel { get; set; }

        [Inject] public IWalletModel walletModel { get; set; }

        [Inject] public IItemModel itemModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        [Inject] public IResultModel resultModel { get; set; }

        [Inject] public IAdService adService { get; set; }

        [Inject] public IConfigModel configModel { get; set; }

        public override void Execute()
        {
            _callCount++;
            // The first two calls return without doing anything; every call from the third on runs
            // the full setup. Example: calls 1 and 2 raise the count to 1 and 2 and return, while
            // call 3 raises it to 3 and proceeds.
            if (_callCount < 3)
            {
                return;
            }

            inventoryModel.Load();

            configModel.Load();

            // The starter team looks up troopers char01 to char08 by key, so trooperModel must
            // already hold entries with those keys.
            if (playerModel.IsNewUser)
            {
                walletModel.Add(CurrencyType.Bullet, 2000);
                walletModel.Add(CurrencyType.Coin, 100000);
                walletModel.Add(CurrencyType.Grenade, 1);
                walletModel.Add(CurrencyType.Medal, 200);
                teamModel.Add(trooperModel.GetByKey("char01"));
                teamModel.Add(trooperModel.GetByKey("char02"));
                teamModel.Add(trooperModel.GetByKey("char03"));
                teamModel.Add(trooperModel.GetByKey("char04"));
                teamModel.Add(trooperModel.GetByKey("char05"));
                teamModel.Add(trooperModel.GetByKey("char06"));
                teamModel.Add(trooperModel.GetByKey("char07"));
                teamModel.Add(trooperModel.GetByKey("char08"));

                // Mission ids run from 1 to MissionCount inclusive. For example, with 3 missions
                // the loop visits ids 1, 2 and 3 and records a result of 0 for each of their
                // levels.
                for (int i = 1; i < missionModel.MissionCount + 1; i++)
                    foreach (LevelVo levelVo in missionModel.GetById(i).Levels)
                    {
                        resultModel.Add(levelVo, 0);
                    }

                // The save is dispatched after the wallet, team and results have been filled, so
                // the first saved state includes them.
                dispatcher.Dispatch(BaseGameEvent.SaveGame);
                // With its first state saved, the user is a returning one from the next start on.
                PlayerPrefs.SetInt(Application.identifier, 1);
            }
            else
            {
                walletModel.Load();
            }

            // Team and results are loaded on both paths; for a new user this happens after the
            // additions and the save above.
            teamModel.Load();
            resultModel.Load();

            // Relies on resultModel having been loaded on the line above.
            missionModel.SetCurrentLevelById(resultModel.GetCurrentLevelId());

            var adList = new List<AdEntry>
            {
                new AdEntry
                {
                    Adapter = new UnityRewarded
                    {
                        Duration = 1,
                        RewardAmount = 1,
                        GameId = "YOUR_UNITY_ADS_GAME_ID",
                        ZoneId = "rewardedVideo"
                    },
                    Zone = "Rewarded"
                }
            };
            // The rewarded entry is always in the list; the interstitial is added only when the
            // player has not removed ads.
            if (!playerModel.Settings.RemoveAds)
            {
                adList.Add(new AdEntry
                {
                    Adapter = new AdMobInterstitial()
                    {
                        RewardAmount = 0,
                        ZoneId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID",
                        Duration = 2
                    },
                    Zone = "Intersititial"
                });
            }


            adService.Init(adList);
            // StartCoroutine needs a MonoBehaviour host, and the ContextView component on the
            // context view object serves as that host.
            MonoBehaviour monoBehaviour = contextView.GetComponent<ContextView>();
            monoBehaviour.StartCoroutine(StartGame());
        }

        IEnumerator StartGame()
        {
            // The one-second wait runs after Execute has returned; the command is not retained
            // while it waits.
            yield return new WaitForSeconds(1);
            sceneModel.LoadScene("lobby", SceneLayer.Background);
        }
    }
}
