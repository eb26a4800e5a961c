/*
 * Tests account linking and session handling end to end. Each test presses view handlers as a
 * player would, lets the game settle with Idle or Tap, and then checks three things: the
 * server-side account store on GameServerHost, the client's player model and the views on screen.
 * LinkGooglePlayFromProfile is the shared path of opening the profile and pressing the Google Play
 * toggle, and UserId reads the user the client is logged in as. Several tests first change server
 * state directly, by registering another user over HTTP, adding a link, replacing or clearing
 * sessions, or stopping the host. The assertions then check how the client reacts to that state.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Profile;
using Assets.Scripts.Project.View.ServerLoading;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Authentication.View;
using Assets.Scripts.Service.Localization;
using GameServer;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AccountTests : GameTest
	{
		/// <summary>
		/// The login type as an int, the form compared with Link.Type and with an account's
		/// LoginType below.
		/// </summary>
		private const int Google = (int) LoginType.GOOGLE;

		private static void LinkGooglePlayFromProfile()
		{
			View<TopBarView>().OnProfileClick();
			// The first Idle lets the profile screen open, so View<GooglePlayToggleView> can find
			// the toggle. The second lets the link request finish before the caller asserts.
			Idle();
			View<GooglePlayToggleView>().OnButtonClick();
			Idle();
		}

		private static int UserId { get { return Get<IPlayerModel>().Settings.UserId; } }

		[Fact]
		public void GooglePlayToggleLinksTheSignedInAccount()
		{
			LinkGooglePlayFromProfile();

			// Single fails if the account holds no links or more than one, so linking twice would
			// also fail this test.
			var link = Account.Links.Single();
			Assert.Equal(Google, link.Type);
			Assert.Equal(PlayGamesPlatform.StandInPlayerId, link.Id);
			Assert.NotNull(View<ProfileScreenView>());
		}

		[Fact]
		public void LinkingAGooglePlayAccountOfAnotherUserSwitchesToThatUser()
		{
			// The Google Play account already has its own user (registered from another device).
			var body = "{\"Type\":" + Google + ",\"ExternalId\":\"" + PlayGamesPlatform.StandInPlayerId + "\",\"DeviceId\":\"other\"}";
			using (var http = new HttpClient())
				http.PostAsync(GameServerHost.BaseUrl + "/register", new StringContent(body, Encoding.UTF8, "application/json")).Wait();
			var other = GameServerHost.Accounts.ByLogin(Google, PlayGamesPlatform.StandInPlayerId);

			LinkGooglePlayFromProfile();

			// The client now runs as the user registered above, not as the one it started with.
			Assert.Equal(other.UserId, UserId);
			Assert.NotNull(View<LobbyScreenView>());
		}

		[Fact]
		public void LinkingASecondGooglePlayAccountRegistersItsOwnUser()
		{
			var first = GameServerHost.Accounts.All.Single();
			// Giving the only account a different Google id means the toggle's player id belongs
			// to no user yet. The assertions below expect a new user to be registered for it.
			first.Links.Add(new Link {Type = Google, Id = "g-another"});

			LinkGooglePlayFromProfile();

			var registered = GameServerHost.Accounts.ByLogin(Google, PlayGamesPlatform.StandInPlayerId);
			// The new user differs from the first, its login type is Google, and the client has
			// switched to it.
			Assert.NotEqual(first.UserId, registered.UserId);
			Assert.Equal(Google, registered.LoginType);
			Assert.Equal(registered.UserId, UserId);
		}

		[Fact]
		public void TheCoinShopsFacebookItemLinksFacebookForItsCoinsOnce()
		{
			Tap(View<TopBarView>().OnCoinClick);
			Tap(View<CoinShopListItemView>().OnPurchaseItem);
			// 1500 coins in wallet 0 after buying the Facebook item, shown the same way in the top
			// bar label.
			Assert.Equal(1500, Account.Player.Wallet.Balance(0));
			Assert.Equal("1500", View<TopBarView>().SoftLabel.text);
			Assert.Single(Object.FindObjectsOfType<CoinShopListItemView>());
			Assert.False(View<LobbyScreenView>().FacebookButton.gameObject.activeSelf);

			// Out and in again from the profile's toggle: the same account, no spinner left.
			Tap(View<CoinShopScreenView>().OnBackClick);
			Tap(View<TopBarView>().OnProfileClick);
			Tap(View<FacebookToggleView>().OnButtonClick);
			// Pressing the toggle twice goes out and back in. The balance staying at 1500 shows
			// the coins are not granted a second time.
			Tap(View<FacebookToggleView>().OnButtonClick);
			Assert.Equal(1500, Account.Player.Wallet.Balance(0));
			Assert.False(View<ServerLoadingView>().Loading.activeSelf);

			// Resetting the engine loop and booting again starts the client afresh, so ConnectedFb
			// and the hidden lobby button are checked as restored state rather than as leftovers
			// in memory.
			EngineLoop.Reset();
			GameBoot.Boot();
			Idle();
			Assert.True(Get<IPlayerModel>().Settings.ConnectedFb);
			Assert.False(View<LobbyScreenView>().FacebookButton.gameObject.activeSelf);
		}

		[Fact]
		public void AnotherDeviceLoggingInEndsThisOneWithAQuit()
		{
			// Changing the account's session id makes the client's session stale, so the next
			// request made through the profile click gets the alert for another device.
			Account.SessionId = "another-device";
			View<TopBarView>().OnProfileClick();
			Idle();

			var alert = View<ConfirmPanelView>();
			Assert.Equal(Get<ILocalizationService>().GetText("ConnectedFromAnotherDevice"), alert.DescriptionText.text);
			// The quit waits for the alert to be confirmed.
			Assert.False(Application.QuitRequested);
			alert.OnConfirmClick();
			Idle();
			Assert.True(Application.QuitRequested);
		}

		[Fact]
		public void ALostSessionLogsInAgain()
		{
			var account = Account;
			// With every session cleared, the client's session is unknown to the server. After the
			// alert is confirmed, the assertions expect the client to log in again under a session
			// the server now holds.
			GameServerHost.Accounts.Sessions.Clear();
			View<TopBarView>().OnProfileClick();
			Idle();

			View<ConfirmPanelView>().OnConfirmClick();
			Idle();
			Assert.Contains(account.SessionId, GameServerHost.Accounts.Sessions.Keys);
			Assert.NotNull(View<LobbyScreenView>());
			Assert.False(Application.QuitRequested);
		}

		[Fact]
		public void AServerThatIsDownShowsItsAlertAndBlocksTheLobby()
		{
			// The host is stopped before the settings are touched and closed, so the following
			// steps run against a server that cannot be reached.
			GameServerHost.StopAsync().GetAwaiter().GetResult();
			View<TopBarView>().OnSettingsClicked();
			Idle();
			View<Assets.Scripts.Core.View.Volume.VolumeControlView>().OnMuteClick();
			View<SettingsPanelView>().OnBackClick();
			Idle();

			Assert.Equal(Get<ILocalizationService>().GetText("ServerDown"), View<ConfirmPanelView>().DescriptionText.text);
			// Besides the alert, the lobby camera must be in its Blocked state.
			Assert.Equal(CameraState.Blocked, View<LobbyCameraView>().CurrentState);
		}
	}
}
