/*
 * Runs the revive countdown after the player fails. Revive offers: an ad revive if one has not
 * been used yet, and a coin revive if the wallet covers the cost. Choosing a revive dispatches
 * GamePlayEvent.Revive with its type; closing or letting the timer run out dispatches
 * GamePlayEvent.Failed. Each of these outcomes destroys the screen object.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.CountDown
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public class CountDownScreenMediator : EventMediator
	{
		[Inject]
		public CountDownScreenView view { get; set; }

		[Inject]
		public IConfigModel configModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(CountDownScreenEvent.TimeOut, OnTimeOut);
			view.dispatcher.AddListener(CountDownScreenEvent.Close, OnClose);
			view.dispatcher.AddListener(CountDownScreenEvent.ReviveAd, OnReviveAd);
			view.dispatcher.AddListener(CountDownScreenEvent.ReviveCoin, OnReviveCoin);
			// A positive NextReviveCost from the game model wins; otherwise the configured cost is
			// used, so 0 or less falls back to the config value.
			var cost = gameModel.NextReviveCost > 0 ? gameModel.NextReviveCost : configModel.GetReviveCost;
			// The ad revive can be used at most once, tracked by ReviveUsed.
			view.VideoButton.SetActive(!gameModel.ReviveUsed);
			// If the player cannot afford the cost, the coin button is hidden and the view is
			// never given the cost.
			if (walletModel.HasEnough(new CurrencyVo(Enums.CurrencyType.Coin, cost)))
				view.Init(cost);
			else
				view.CoinButton.SetActive(false);
			view.StartCounter();
		}

		private void OnReviveCoin()
		{
			dispatcher.Dispatch(GamePlayEvent.Revive, Enums.ReviveType.Coin);
			Object.Destroy(gameObject);
		}

		private void OnReviveAd()
		{
			// Marked as used before dispatching, so the next countdown hides the video button.
			gameModel.ReviveUsed = true;
			dispatcher.Dispatch(GamePlayEvent.Revive, Enums.ReviveType.Ad);
			Object.Destroy(gameObject);
		}

		private void OnClose()
		{
			dispatcher.Dispatch(GamePlayEvent.Failed);
			Object.Destroy(gameObject);
		}

		private void OnTimeOut()
		{
			dispatcher.Dispatch(GamePlayEvent.Failed);
			Object.Destroy(gameObject);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(CountDownScreenEvent.TimeOut, OnTimeOut);
			view.dispatcher.RemoveListener(CountDownScreenEvent.Close, OnClose);
			view.dispatcher.RemoveListener(CountDownScreenEvent.ReviveAd, OnReviveAd);
			view.dispatcher.RemoveListener(CountDownScreenEvent.ReviveCoin, OnReviveCoin);
		}
	}
}
