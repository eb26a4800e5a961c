/*
 * Drives the game through its own views and checks each purchase or upgrade in two places: the
 * client models reached by Get and the server account reached by Account. The helpers open the
 * trooper screen from the lobby, turn the gun shop carousel, and read either wallet.
 * SetLocalBalance edits only the client wallet, and writing Account.Player.Wallet edits only the
 * server one, so a test can make the two disagree. The assertions expect the account to start with
 * 1000 coins, 50 medals, 500 bullets and 3 inventory items, with the first trooper holding item 1.
 */
using System.Linq;
using Assets.Scripts.Core.View;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Core.View.Info;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Info;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.AmmunitionShop;
using Assets.Scripts.Project.View.BulletShop;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.MedalShop;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests : GameTest
	{
		/// <summary>
		/// Read again from the team model on each access, so it follows later changes to that list.
		/// </summary>
		private static PlayerTrooperVo FirstTrooper { get { return Get<ITeamModel>().List[0]; } }

		/// <summary>A tap on the first trooper in the lobby.</summary>
		private static TrooperScreenView OpenTrooperScreen()
		{
			// Single throws unless exactly one lobby trooper view is bound to the first trooper.
			Program.TouchObject(UnityEngine.Object.FindObjectsOfType<LobbyTrooperView>().Single(t => t.Vo == FirstTrooper).gameObject);
			Idle();
			return View<TrooperScreenView>();
		}

		/// <summary>The gun shop's carousel turned by a drag of the weapon's tile onto the tile in front.</summary>
		private static WeaponMove TurnCarouselTo(string weaponKey)
		{
			var carousel = View<WeaponMove>();
			var tiles = carousel.WeaponsImage.Select(t => t.GetComponent<ShopItemView>()).ToList();
			var tile = tiles.Single(v => v.MetaKey == weaponKey);
			// A drag is made only when the weapon is not already in front; the collider of the
			// tile in slot 0 is the drop target.
			if (tile.SlotId != 0) Program.Drag(tile.gameObject, tiles.Single(v => v.SlotId == 0).GetComponent<Collider>());
			Idle();
			return carousel;
		}

		/// <summary>
		/// Changes only the client wallet and zeroes its PurchasedAmount as well; the server keeps
		/// its own balance.
		/// </summary>
		private static void SetLocalBalance(CurrencyType type, int amount)
		{
			var currency = Get<IPlayerModel>().Player.Wallet.GroupList.Single(c => c.CurrencyType == type);
			currency.Amount = amount;
			currency.PurchasedAmount = 0;
		}

		private static int Balance(CurrencyType type) { return Get<IWalletModel>().GetBalance(type); }

		/// <summary>
		/// The server wallet is keyed by int, so the enum is cast.
		/// </summary>
		private int ServerBalance(CurrencyType type) { return Account.Player.Wallet.Balance((int) type); }

		[Fact]
		public void GunShopBuysAWeaponThenEquipsItOnTheTrooper()
		{
			Tap(OpenTrooperScreen().OnGunShopClick);
			Assert.NotNull(View<GunShopScreenView>());

			Tap(TurnCarouselTo("m60").OnButtonClick);
			Tap(View<ConfirmPanelView>().OnConfirmClick);

			// The new weapon is expected as id 4, after the three items already held.
			var bought = Account.Player.Inventory.Single(i => i.ItemKey == "m60" && i.Id == 4);
			Assert.True(bought.IsUsed);
			Assert.Equal(4, Account.Trooper(FirstTrooper.TrooperKey).WeaponInventoryId);
			// The weapon the trooper held before, item 1, must be released on both sides.
			Assert.False(Account.Player.Inventory.Single(i => i.Id == 1).IsUsed);
			Assert.Equal(4, FirstTrooper.WeaponInventoryId);
			Assert.True(Get<IInventoryModel>().GetById(4).IsUsed);
			Assert.False(Get<IInventoryModel>().GetById(1).IsUsed);
			// 1000 less 850 puts the m60 at 150 coins.
			Assert.Equal(850, Balance(CurrencyType.Coin));
			Assert.Equal(850, ServerBalance(CurrencyType.Coin));
			Assert.Null(View<GunShopScreenView>());
		}

		[Fact]
		public void GunShopShortOfCoinsOpensTheCoinShopAndBuysNothing()
		{
			// 100 coins is below the m60's price, so the client stops before any confirm panel and
			// nothing reaches the server.
			SetLocalBalance(CurrencyType.Coin, 100);
			Tap(OpenTrooperScreen().OnGunShopClick);
			Tap(TurnCarouselTo("m60").OnButtonClick);

			Assert.Null(View<ConfirmPanelView>());
			Assert.NotNull(View<CoinShopScreenView>());
			Assert.Equal(3, Account.Player.Inventory.Count);
			Assert.Equal(1000, ServerBalance(CurrencyType.Coin));
		}

		[Fact]
		public void GunShopEquipsAnOwnedWeaponWithoutBuying()
		{
			Tap(OpenTrooperScreen().OnGunShopClick);
			Tap(TurnCarouselTo("m60").OnButtonClick);
			Tap(View<ConfirmPanelView>().OnConfirmClick);

			// The gun shop is reopened from the trooper screen that stays open after the purchase.
			Tap(View<TrooperScreenView>().OnGunShopClick);
			// The m16 is already owned as item 1, so it is equipped with no confirm panel and no
			// spending.
			Tap(TurnCarouselTo("m16").OnButtonClick);

			Assert.Null(View<ConfirmPanelView>());
			Assert.Equal(1, FirstTrooper.WeaponInventoryId);
			Assert.Equal(1, Account.Trooper(FirstTrooper.TrooperKey).WeaponInventoryId);
			Assert.False(Account.Player.Inventory.Single(i => i.Id == 4).IsUsed);
			Assert.Equal(4, Account.Player.Inventory.Count);
			Assert.Equal(850, ServerBalance(CurrencyType.Coin));
		}

		[Fact]
		public void GunShopBuyTheServerRefusesForCoinsAddsNothing()
		{
			// Only the server is short here, while the client still shows 1000: the buy passes the
			// client check and is refused after confirming.
			Account.Player.Wallet.GroupList.Single(c => c.CurrencyType == (int) CurrencyType.Coin).Amount = 100;
			Tap(OpenTrooperScreen().OnGunShopClick);
			Tap(TurnCarouselTo("m60").OnButtonClick);
			Tap(View<ConfirmPanelView>().OnConfirmClick);

			// The ?. allows for there being no m60 entry at all.
			Assert.Null(Get<IInventoryModel>().GetByKey("m60")?.FirstOrDefault(i => !i.IsUsed));
			Assert.Equal(1, FirstTrooper.WeaponInventoryId);
			Assert.Equal(1000, Balance(CurrencyType.Coin));
			Assert.Equal(3, Account.Player.Inventory.Count);
		}

		[Fact]
		public void TrooperUpgradeTakesTheMedalsOnceTheServerUpgrades()
		{
			// Tap takes a lambda because OnTrainClick needs the skill type as an argument.
			Tap(() => OpenTrooperScreen().OnTrainClick((int) SkillValueType.Health));
			Tap(View<ConfirmPanelView>().OnConfirmClick);

			Assert.Equal(2, FirstTrooper.GetSkillLevel(SkillValueType.Health));
			Assert.Equal(2, Account.Trooper(FirstTrooper.TrooperKey).Levels.Single(l => l.SkillValueType == (int) SkillValueType.Health).Value);
			// Health goes from 1 to 2 for 10 medals, so 50 becomes 40.
			Assert.Equal(40, Balance(CurrencyType.Medal));
			Assert.Equal(40, ServerBalance(CurrencyType.Medal));
		}

		[Fact]
		public void ConfirmPanelShowsItsTextsAndItsCancelSendsNothing()
		{
			Tap(() => OpenTrooperScreen().OnTrainClick((int) SkillValueType.Health));
			var panel = View<ConfirmPanelView>();
			// The localized UpgradeConfirm text is formatted with the cost, 10 medals.
			Assert.Equal(string.Format(Get<Assets.Scripts.Service.Localization.ILocalizationService>().GetText("UpgradeConfirm"), 10), panel.DescriptionText.text);

			Tap(panel.OnCancelClick);

			Assert.Null(View<ConfirmPanelView>());
			Assert.NotNull(View<TrooperScreenView>());
			Assert.Equal(1, FirstTrooper.GetSkillLevel(SkillValueType.Health));
			Assert.Equal(50, Balance(CurrencyType.Medal));
			Assert.Equal(1, Account.Trooper(FirstTrooper.TrooperKey).Levels.Single(l => l.SkillValueType == (int) SkillValueType.Health).Value);
		}

		[Fact]
		public void TrooperUpgradeShortOfMedalsOpensTheMedalShop()
		{
			// 5 medals is below the cost of 10, so the medal shop opens in place of the confirm
			// panel.
			SetLocalBalance(CurrencyType.Medal, 5);
			Tap(() => OpenTrooperScreen().OnTrainClick((int) SkillValueType.Health));

			Assert.Null(View<ConfirmPanelView>());
			Assert.NotNull(View<MedalShopScreenView>());
			Assert.Equal(50, ServerBalance(CurrencyType.Medal));
		}

		[Fact]
		public void TrooperPagingVisitsEveryTrooperAndIgnoresAPressWhileThePreviewTurns()
		{
			var screen = OpenTrooperScreen();
			var team = Get<ITeamModel>();
			var seen = new System.Collections.Generic.List<PlayerTrooperVo>();
			// One right press per trooper; each press must change the selection and the trooper
			// shown in the rotating preview.
			for (var i = 0; i < team.List.Count; i++)
			{
				var before = team.Selected;
				Tap(screen.OnRightClick);
				Assert.NotSame(before, team.Selected);
				Assert.Same(team.Selected, View<TrooperRotate>().Trooper.GetComponent<TeamTrooperView>().Vo);
				seen.Add(team.Selected);
			}
			// Sorted key lists equal in length and content show that the presses reached each
			// trooper once.
			Assert.Equal(team.List.Select(t => t.TrooperKey).OrderBy(k => k), seen.Select(t => t.TrooperKey).OrderBy(k => k));

			var first = team.Selected;
			// Two left presses with no Idle between them: the second falls while the preview is
			// still turning and is ignored.
			screen.OnLeftClick();
			var second = team.Selected;
			screen.OnLeftClick();
			Idle();
			Assert.NotSame(first, second);
			// After Idle the selection is still the one the first press made.
			Assert.Same(second, team.Selected);

			// A weapon bought for the trooper paged to: the list of spare weapons shows its old one on the first page.
			Tap(screen.OnGunShopClick);
			Tap(TurnCarouselTo("m60").OnButtonClick);
			Tap(View<ConfirmPanelView>().OnConfirmClick);
			// After the buy, the only weapon key left in the inventory model is the trooper's old
			// one, and it shows in the first spare slot.
			Assert.Equal(Get<IInventoryModel>().GetItemKeys(ItemType.Weapon).Single(), screen.Slots[0].text);
		}

		[Fact]
		public void TrooperScreenHelpPausesTheGameUntilItsLastSpot()
		{
			OpenTrooperScreen();
			Tap(View<InfoManager>().ShowInfo);
			var panel = View<InfoPanelView>();
			// The help panel sets the time scale to 0 while it is open.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("Upgrade a skill with medals.", panel.DescriptionText.text);

			Tap(panel.OnNextClick);
			Assert.Equal("Pick a weapon in the gun shop.", panel.DescriptionText.text);
			Tap(panel.OnNextClick);

			Assert.Null(View<InfoPanelView>());
			// The second Next closes the last spot and sets the time scale back to 1.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void BulletShopBuysAPackWithCoins()
		{
			Tap(View<TopBarView>().OnBulletClick);
			Tap(View<BulletShopListItemView>().OnPurchaseItem);

			// The pack costs 100 coins and adds 200 bullets, on both sides.
			Assert.Equal(900, Balance(CurrencyType.Coin));
			Assert.Equal(700, Balance(CurrencyType.Bullet));
			Assert.Equal(900, ServerBalance(CurrencyType.Coin));
			Assert.Equal(700, ServerBalance(CurrencyType.Bullet));
		}

		[Fact]
		public void BulletShopShortOfCoinsHereOrOnTheServerOpensTheCoinShop()
		{
			// First case: the client is short, so nothing is sent and server bullets stay at 500.
			SetLocalBalance(CurrencyType.Coin, 50);
			Tap(View<TopBarView>().OnBulletClick);
			Tap(View<BulletShopListItemView>().OnPurchaseItem);
			Assert.NotNull(View<CoinShopScreenView>());
			Assert.Equal(500, ServerBalance(CurrencyType.Bullet));

			Tap(View<CoinShopScreenView>().OnBackClick);
			// Second case: the client has 1000 again but the server has 50, so the server refuses
			// and client balances stay unchanged.
			SetLocalBalance(CurrencyType.Coin, 1000);
			Account.Player.Wallet.GroupList.Single(c => c.CurrencyType == (int) CurrencyType.Coin).Amount = 50;
			Tap(View<BulletShopListItemView>().OnPurchaseItem);
			Assert.NotNull(View<CoinShopScreenView>());
			Assert.Equal(1000, Balance(CurrencyType.Coin));
			Assert.Equal(500, Balance(CurrencyType.Bullet));
			Assert.Equal(500, ServerBalance(CurrencyType.Bullet));
		}

		[Fact]
		public void AmmunitionPanelBuysAGrenadePackAndAMissilePack()
		{
			// The event opens the ammunition panel without any tap.
			Dispatch(GamePlayEvent.Ammunition);
			var panel = View<AmmunitionPanelView>();

			Tap(() => panel.OnBuyClick(0));
			Assert.Equal(4, Balance(CurrencyType.Grenade));
			Assert.Equal(4, ServerBalance(CurrencyType.Grenade));
			// Pack 0 costs 100 coins for 4 grenades.
			Assert.Equal(900, ServerBalance(CurrencyType.Coin));

			Tap(() => panel.OnBuyClick(1));
			Assert.Equal(2, Balance(CurrencyType.Missile));
			Assert.Equal(2, ServerBalance(CurrencyType.Missile));
			// Pack 1 costs 150 coins for 2 missiles: 900 less 150 is 750.
			Assert.Equal(750, Balance(CurrencyType.Coin));
			Assert.Equal(750, ServerBalance(CurrencyType.Coin));
		}

		[Fact]
		public void RateUsPanelOpensTheStorePageAndCloses()
		{
			Dispatch(SystemEvent.RateUsRequest);
			Tap(View<RateUsPanelView>().OnRateClick);

			// Only the scheme and path prefix of the opened URL are checked, not the package id.
			Assert.StartsWith("market://details?id=", Application.LastOpenedURL);
			Assert.Null(View<RateUsPanelView>());
		}
	}
}
