/*
 * Handles winning a mission level as a server round trip followed by a delayed success screen.
 * Execute sends a ResultSuccess request, listens for the success and failure responses and retains
 * the command. On success the last result is copied into the game model and medals go to the
 * wallet. A coroutine then waits, pays out the level rewards, advances the mission, saves and
 * opens the success screen before releasing. On the failure response both listeners are removed
 * and the command is released with nothing recorded.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System.Collections;
using UnityEngine;
using System;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LevelSuccessCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IGameModel gameModel {get;set;}

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        public override void Execute()
        {

            // Returns before sending anything or retaining, so a finished game ends this command
            // at once.
            if (gameModel.IsFinished)
            {
                return;
            }
            dispatcher.Dispatch(ServerEvent.ResultSuccess, 1);

            dispatcher.AddListener(ServerResponseEvent.ResultSuccessResponsed, OnLevelFinishSuccess);
            dispatcher.AddListener(ServerResponseEvent.LevelFailed, OnLevelFinishFailed);
            // Holds the command until OnLevelFinishFailed, or the end of OpenSuccessScreen, calls
            // Release.
            Retain();
        }

        /// <summary>
        /// Copies the server result into the game model and stamps _requestTime; OpenSuccessScreen
        /// reads that stamp, so this must run first.
        /// </summary>
        void Success()
        {
            _resultVo = resultModel.GetLastResult();
            

            gameModel.SuccessLevel = missionModel.CurrentLevel.Id.ToString();
            gameModel.GainedScore = _resultVo.Score;

            _starCount = _resultVo.Star;
            gameModel.StarCount = _starCount;
            gameModel.GainedMedal = _resultVo.MedalCount;
            // Medals are added to the wallet when the response arrives; the level's reward list is
            // paid later in the coroutine.
            walletModel.Add(CurrencyType.Medal, _resultVo.MedalCount);
            _resultVo.IsLevelCompleted = true;
            // Time.time in seconds at the moment the response was handled.
            _requestTime = Time.time;
        }

        void OnLevelFinishFailed()
        {
            dispatcher.RemoveListener(ServerResponseEvent.ResultSuccessResponsed, OnLevelFinishSuccess);
            dispatcher.RemoveListener(ServerResponseEvent.LevelFailed, OnLevelFinishFailed);
            Release();
        }

        IEnumerator OpenSuccessScreen()
        {
            // The coroutine starts right after Success stamps _requestTime and runs synchronously
            // up to this first yield, so the difference is 0 and the 2-second wait is taken. The
            // short wait applies only after more than 2 seconds have passed.
            if (Time.time - _requestTime > 2)
            {
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }

            // If the game finished during the wait, the rewards, mission advance, save and screen
            // below are skipped.
            if (gameModel.IsFinished)
            {
                yield break;
            }

     
            foreach (RewardVo reward in missionModel.CurrentLevel.RewardList)
            {                
                // Every reward goes to the wallet at its listed count, whatever its currency.
                walletModel.Add(reward.CurrencyType, reward.Count);
                if (reward.CurrencyType == CurrencyType.Bullet)
                {
                    // Only the displayed bullet gain is scaled: it is the reward plus BulletCount
                    // times half the reward. For reward 10 and BulletCount 3 that is 10 + 3 * 5 =
                    // 25, while the wallet got 10.
                    gameModel.GainedBullet = reward.Count + (int)gameModel.BulletCount * (reward.Count / 2);
                }
                if (reward.CurrencyType == CurrencyType.Coin)
                {
                    gameModel.GainedCoin = reward.Count;
                }
            }
            dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);
            // The next mission is picked from the total star count, after this level's result was
            // taken in Success.
            missionModel.NextMission(resultModel.GetTotalStarCount());
            // Saving after the payout and mission advance stores both.
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "SuccessScreen" });
            // The command ends only after the success screen is requested.
            Release();
        }

        void OnLevelFinishSuccess(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.RemoveListener(ServerResponseEvent.ResultSuccessResponsed, OnLevelFinishSuccess);
            dispatcher.RemoveListener(ServerResponseEvent.LevelFailed, OnLevelFinishFailed);
            Success();
            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(OpenSuccessScreen());
        }

        /// <summary>
        /// The result for this level, filled by Success.
        /// </summary>
        private ResultVo _resultVo;

        /// <summary>
        /// Stars from the last result, also copied to gameModel.StarCount.
        /// </summary>
        private int _starCount;

        /// <summary>
        /// Time of the success response in seconds, compared against Time.time in
        /// OpenSuccessScreen.
        /// </summary>
        private float _requestTime;
    }
}
