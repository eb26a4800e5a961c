/*
 * Tests buying and ads through the same views a player uses. A coin pack is bought through the
 * coin shop, where the store declines unless StandInStore.PayNext is set. A paid pack is credited
 * from the server's check of the receipt, the client wallet and Account must agree, and a repeated
 * receipt adds nothing. The ad tests collect AdEvent.AdClosed with Heard and check which kind of
 * ad closed: an interstitial after a won level unless ads are removed, and a rewarded ad that
 * revives the last downed trooper.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.CountDown;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Success;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Purchase;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	public class PurchaseAdTests : GameTest
	{
		/// <summary>Opens the coin shop from the top bar and taps the offer's buy button.</summary>
		private static void BuyInTheCoinShop(string productId)
		{
			// Idle after each step lets the screen open, and later the purchase finish, before the
			// caller checks anything.
			View<TopBarView>().OnCoinClick();
			Idle();
			// Single fails unless exactly one list item offers the product; items with no Vo are
			// skipped.
			View<CoinShopScreenView>().GetComponentsInChildren<CoinShopListItemView>().Single(i => i.Vo != null && i.Vo.MetaKey == productId).OnPurchaseItem();
			Idle();
		}

		[Fact]
		public void ACoinPackTheStoreRefusesCreditsNothing()
		{
			// Heard collects the data of each Failed event, here the refused Product.
			var failed = Heard(PurchaseEvent.Failed);
			var coins = Get<IWalletModel>().GetBalance(CurrencyType.Coin);

			BuyInTheCoinShop("coin_pack_1");

			Assert.Equal("coin_pack_1", ((Product) failed.Single()).definition.id);
			Assert.Equal("PaymentDeclined", Get<IPurchaseService>().Error);
			Assert.NotNull(View<CoinShopScreenView>());
			Assert.Equal(coins, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
			Assert.Equal(coins, Account.Player.Wallet.Balance((int) CurrencyType.Coin));
			// A refused pack must not turn on RemoveAds either.
			Assert.False(Get<IPlayerModel>().Settings.RemoveAds);
		}

		[Fact]
		public void ACoinPackTheStorePaysIsCreditedFromTheServersCheckOnce()
		{
			var coins = Get<IWalletModel>().GetBalance(CurrencyType.Coin);
			StandInStore.PayNext = true;

			BuyInTheCoinShop("coin_pack_1");

			// coin_pack_1 adds 1000 coins on both sides and also turns on RemoveAds.
			Assert.Equal(coins + 1000, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
			Assert.Equal(coins + 1000, Account.Player.Wallet.Balance((int) CurrencyType.Coin));
			Assert.True(Get<IPlayerModel>().Settings.RemoveAds);
			Assert.True(Account.Settings.RemoveAds);

			// A receipt the server has seen credits nothing again.
			var product = Get<IPurchaseService>().GetPurchasedProduct();
			// Dispatching Completed again with the same product replays a receipt the server has
			// already checked.
			Dispatch(PurchaseEvent.Completed, product);
			Assert.Equal(coins + 1000, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
			Assert.Equal(coins + 1000, Account.Player.Wallet.Balance((int) CurrencyType.Coin));
		}

		/// <summary>Starts level 1 on the server and finishes it as the level's quests do.</summary>
		private static void WinALevel()
		{
			Dispatch(ServerEvent.StartLevel);
			Dispatch(GamePlayEvent.LevelCompleted);
		}

		[Fact]
		public void TheSuccessScreensConfirmShowsAnInterstitialUnlessAdsAreRemoved()
		{
			var closed = Heard(AdEvent.AdClosed);
			Get<IPlayerModel>().Settings.RemoveAds = true;
			WinALevel();
			// The lobby is not open while the success screen shows.
			Assert.Null(View<Lobby>());
			View<SuccessScreenView>().OnConfirmClick();
			Idle();
			Assert.Empty(closed);
			Assert.NotNull(View<Lobby>());
			Assert.Null(View<SuccessScreenView>());

			Get<IPlayerModel>().Settings.RemoveAds = false;
			WinALevel();
			View<SuccessScreenView>().OnConfirmClick();
			Idle();
			// The ad kind is matched exactly as the closed event's string.
			Assert.Equal(new object[] { "Intersititial" }, closed);
			Assert.NotNull(View<Lobby>());
			Assert.Null(View<SuccessScreenView>());
		}

		/// <summary>
		/// Lobby start, the level button, the team screen's start; then the cinematic skipped, so the team gets off the
		/// intro vehicle. Live troopers keep their sensors thinking, so frames are run by count from here on.
		/// </summary>
		private static void EnterALevelWithItsTeam()
		{
			View<LobbyScreenView>().OnGameStartClicked();
			Idle();
			View<LevelButtonView>().OnClick();
			Idle();
			View<TeamScreenView>().OnStartGameClick();
			Idle();
			View<HudScreenView>().OnSkipClick();
			EngineLoop.RunFrames(30);
		}

		[Fact]
		public void TheLastTrooperRevivedByAnAdStandsUpAfterTheAdCloses()
		{
			var closed = Heard(AdEvent.AdClosed);
			EnterALevelWithItsTeam();
			foreach (var trooper in Get<ITeamModel>().AssignedList)
				trooper.TrooperObject.GetComponent<DamageTaker>().Damage(100000);
			// The countdown screen comes two seconds after the whole team is down.
			EngineLoop.RunFrames(75);
			var last = Get<IGameModel>().LastDeadTrooperVo;
			Assert.True(last.IsDead);

			View<CountDownScreenView>().OnClickReviveByAd();
			EngineLoop.RunFrames(10);

			// Within ten frames the rewarded ad closes and the last dead trooper stands again. The
			// team count is back to 1, the revive is used up, the time scale is 1 and the
			// countdown is closed.
			Assert.Equal(new object[] { "Rewarded" }, closed);
			Assert.False(last.IsDead);
			Assert.Equal(1, (int) Get<IGameModel>().TeamCount);
			Assert.True(Get<IGameModel>().ReviveUsed);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(View<CountDownScreenView>());
		}
	}
}
