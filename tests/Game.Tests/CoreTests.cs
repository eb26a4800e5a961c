/*
 * Checks core game services directly through the injection binder and the context's event bus. The
 * services covered are the timescale command, the coin shop screen and its mediator, the wallet's
 * withdraw order, result scoring and mission unlocking, and scene loading by layer. Each step that
 * can start commands, panels or scene loads is followed by Idle, so asserts see the settled state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.CoinShop;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class CoreTests : GameTest
	{
		[Fact]
		public void SetTimescaleCommandRunsFromItsEvent()
		{
			// Dispatch runs Idle itself, so the command has run before the assertion.
			Dispatch(GamePlayEvent.SetTimescale, 0);
			Assert.Equal(0f, Time.timeScale);
			Dispatch(GamePlayEvent.SetTimescale, 1);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheCoinShopMediatorFillsItsViewAndClosesItOnTheViewsBack()
		{
			Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "CoinShopScreen" });
			var shop = View<CoinShopScreenView>();
			// Items without a Vo are skipped, so only filled offers are listed, in order.
			var offers = shop.GetComponentsInChildren<CoinShopListItemView>().Where(i => i.Vo != null).Select(i => i.Vo.MetaKey).ToList();
			// The free-coins offer goes first while no Facebook account is linked.
			Assert.Equal("facebook", offers[0]);
			Assert.Contains("coin_pack_1", offers);

			// The view's back button goes through its mediator; Idle lets the close finish before
			// the view is looked up.
			shop.OnBackClick();
			Idle();
			Assert.Null(View<CoinShopScreenView>());
		}

		[Fact]
		public void WalletSpendsFreeCoinsFirstAndOpensTheShopWhenShortOutsideALevel()
		{
			var wallet = Get<IWalletModel>();
			var coins = Get<IPlayerModel>().Player.Wallet.GroupList.Single(c => c.CurrencyType == CurrencyType.Coin);
			// 30 free coins and 100 bought ones, 130 in all.
			coins.Amount = 30;
			coins.PurchasedAmount = 100;

			// A zero amount is refused.
			Assert.False(wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, 0)));
			// 20 taken from the free coins only: 30 → 10, bought unchanged.
			Assert.True(wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, 20)));
			Assert.Equal(new[] { 10, 100 }, new[] { coins.Amount, coins.PurchasedAmount });
			// 60 takes the remaining 10 free coins, then 50 bought: 100 → 50.
			Assert.True(wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, 60)));
			Assert.Equal(new[] { 0, 50 }, new[] { coins.Amount, coins.PurchasedAmount });

			Get<IGameModel>().LevelRunning = true;
			// 51 exceeds the 50 left; while a level runs the failure opens no shop.
			Assert.False(wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, 51)));
			Idle();
			Assert.Null(View<CoinShopScreenView>());
			Get<IGameModel>().LevelRunning = false;
			// The same shortfall outside a level opens the coin shop after Idle.
			Assert.False(wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, 51)));
			Idle();
			Assert.NotNull(View<CoinShopScreenView>());
			// Still 50: neither failed withdraw took anything.
			Assert.Equal(50, wallet.GetBalance(CurrencyType.Coin));
		}

		[Fact]
		public void ResultsKeepTheBestScoreAndTheNextMissionOpensOnlyWithEnoughStars()
		{
			var missions = Get<IMissionModel>();
			var results = Get<IResultModel>();
			missions.SetCurrentLevelById(1);
			var first = missions.CurrentLevel;

			// Limits 500 and 1000 in the catalogue.
			Assert.Equal(new[] { 1, 2, 3 }, new[] { 499, 500, 1000 }.Select(results.CalculateStarCount));
			results.Add(new ResultVo { LevelId = 1, Level = first, Score = 800, Star = 2 });
			// A lower score for the same level does not replace the stored best of 800.
			results.Add(new ResultVo { LevelId = 1, Level = first, Score = 300, Star = 1 });
			Assert.Equal(800, results.GetById(1).Score);
			Assert.Equal(2, results.GetTotalStarCount());
			Assert.Equal(2, results.GetCurrentLevelId());

			// Mission 2 needs floor(2 levels * 3 / 2) = 3 stars.
			Assert.Equal(3, missions.GetById(2).UnlockStarCount);
			// Two stars fall short of mission 2's three, so the current mission does not change.
			missions.NextMission(results.GetTotalStarCount());
			Assert.Equal(1, missions.Current.MetaIndex);
			// One more star makes three, enough for the next call to open mission 2.
			results.Add(new ResultVo { LevelId = 2, Level = missions.GetLevelById(2), Score = 400, Star = 1 });
			missions.NextMission(results.GetTotalStarCount());
			Assert.Equal(2, missions.Current.MetaIndex);
			Assert.Equal(3, missions.CurrentLevel.Id);
			Assert.Contains(Get<IPlayerModel>().Player.Results, r => r.LevelId == 4);
			Assert.Equal(3, results.GetCurrentLevelId());
		}

		[Fact]
		public void ASceneLoadsOncePerPathReloadsOnItsOwnLayerAndReplacesItsLayer()
		{
			var scenes = Get<ISceneModel>();
			var done = new List<SceneLayer>();
			Assert.True(SceneManager.GetSceneByName("Lobby").isLoaded);

			// Lobby is already loaded, so loading it again is refused without the reload flag, and
			// also with it on another layer.
			Assert.False(scenes.LoadScene("lobby", SceneLayer.Background));
			Assert.False(scenes.LoadScene("lobby", SceneLayer.Middle, true));
			// With reload on its own layer the load goes ahead, and the callback receives that
			// layer once the frames have run.
			Assert.True(scenes.LoadScene("lobby", SceneLayer.Background, l => done.Add(l), true));
			Idle();
			Assert.Equal(new[] { SceneLayer.Background }, done);
			Assert.True(SceneManager.GetSceneByName("Lobby").isLoaded);

			// Map takes the Background layer, so Lobby is unloaded and the callback count reaches
			// two.
			Assert.True(scenes.LoadScene("map", SceneLayer.Background, l => done.Add(l)));
			Idle();
			Assert.Equal(2, done.Count);
			Assert.False(SceneManager.GetSceneByName("Lobby").isLoaded);
			Assert.True(SceneManager.GetSceneByName("Map").isLoaded);
		}
	}
}
