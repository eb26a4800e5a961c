/*
 * Exercises the lobby's screens from end to end. Each test acts through view handlers passed to
 * Tap, or through Dispatch, and then checks three things: which views are open, the client models
 * fetched with Get, and the Account record on the server side. Many tests compare the two sides,
 * so a change that updates only one of them fails here. A test that needs a different starting
 * account edits Account and then resets the loop and boots again, because changes to Account made
 * after boot are not seen by the client models. AssertWalletMatchesServer is the shared check that
 * every balance agrees.
 */
using System;
using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Core.View.Info;
using Assets.Scripts.Core.View.Volume;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Info;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.View.Base;
using Assets.Scripts.Project.View.Boxing;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.LevelUp;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Profile;
using Assets.Scripts.Project.View.Reward;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.TopScore;
using Assets.Scripts.Project.View.Trooper;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LobbyTests : GameTest
	{
		/// <summary>
		/// Milliseconds since the Unix epoch in UTC, with any fraction truncated by the cast. It is
		/// the value the already-collected test writes into DailyRewardTime.
		/// </summary>
		private static long NowMs()
		{
			return (long) (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		}

		/// <summary>
		/// Walks every CurrencyType value and looks up the server wallet by the enum's int value.
		/// The first currency whose two balances differ fails the test.
		/// </summary>
		private static void AssertWalletMatchesServer()
		{
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
				Assert.Equal(Account.Player.Wallet.Balance((int) type), Get<IWalletModel>().GetBalance(type));
		}

		[Fact]
		public void ProfileShowsTheServerNameAndChangesIt()
		{
			Tap(View<TopBarView>().OnProfileClick);
			var profile = View<ProfileScreenView>();
			// Player1 is the starting server name, which the top list test also expects.
			Assert.Equal("Player1", profile.UserName.text);

			// Setting the fake input's text and then tapping OnEditEnd stands for the user
			// finishing an edit. Both the server name and the label must change.
			profile.FakeInputField.text = "Bob";
			Tap(profile.OnEditEnd);
			Assert.Equal("Bob", Account.Player.Name);
			Assert.Equal("Bob", profile.UserName.text);

			// A name the server refuses leaves the name as it was and says why.
			profile.FakeInputField.text = "x!";
			Tap(profile.OnEditEnd);
			Assert.Equal("Bob", Account.Player.Name);
			// Contains is used, so the response text may hold more than this message.
			Assert.Contains("This name is not allowed.", profile.ResponseText.text);
		}

		[Fact]
		public void XpBarsShowTheShareOfTheLevelsXp()
		{
			// The XP is written to the server record before a fresh boot so the models load it at
			// start-up. The bars show 60 XP as 0.6.
			Account.Player.Xp = 60;
			EngineLoop.Reset();
			GameBoot.Boot();
			Idle();
			Tap(View<TopBarView>().OnProfileClick);
			// Three decimal places of precision absorb float rounding in the slider's normalized
			// value.
			Assert.Equal(0.6f, View<TopBarView>().XpBar.normalizedValue, 3);
			Assert.Equal(0.6f, View<ProfileScreenView>().Xp.normalizedValue, 3);
		}

		[Fact]
		public void SettingsAreSentOnBackOnlyWhenChanged()
		{
			// Music is changed only on the server record, so an unconditional send on Back could
			// replace the 0.5. It must survive a visit to the panel that changes nothing.
			Account.Settings.Music = 0.5f;
			Tap(View<TopBarView>().OnSettingsClicked);
			Tap(View<SettingsPanelView>().OnBackClick);
			Assert.Equal(0.5f, Account.Settings.Music);
			// Back also closes the settings panel.
			Assert.Null(View<SettingsPanelView>());

			Tap(View<TopBarView>().OnSettingsClicked);
			// Send mail opens a mailto URL carrying the user id, which is checked at the end.
			Tap(View<SettingsPanelView>().OnSendMailClick);
			// Each tap changes one setting: mute takes music to 0, the language selector moves off
			// en, and bar 0 picks quality 0.
			Tap(View<VolumeControlView>().OnMuteClick);
			Tap(View<LanguageSelectorView>().OnClick);
			Tap(() => View<QualitySelectorView>().OnBarClick(0));
			Tap(View<SettingsPanelView>().OnBackClick);

			var settings = Get<IPlayerModel>().Settings;
			Assert.Equal(0f, Account.Settings.Music);
			// The server's language must equal the client model's after Back.
			Assert.Equal(settings.Language, Account.Settings.Language);
			Assert.NotEqual("en", Account.Settings.Language);
			Assert.Equal(0, Account.Settings.Quality);
			Assert.StartsWith("mailto:", Application.LastOpenedURL);
			// The URL is percent-encoded, so "User: " appears as User%3A%20 before the id.
			Assert.Contains("User%3A%20" + Account.UserId, Application.LastOpenedURL);
		}

		[Fact]
		public void DailyRewardGivesAFreePunchThenAPaidOne()
		{
			Tap(View<LobbyCameraView>().GoToBoxing);
			Tap(View<BoxingScreenView>().Punch);
			Assert.NotNull(View<RewardScreenView>());
			// Collecting stores a non-zero reward time on the server, and the client model takes
			// the same value.
			Assert.NotEqual(0, Account.Settings.DailyRewardTime);
			Assert.Equal(Account.Settings.DailyRewardTime, Get<IPlayerModel>().Settings.DailyRewardTime);
			AssertWalletMatchesServer();
			Tap(View<RewardScreenView>().OnConfirmClick);

			// The paid punch is checked only by an upper bound on coins, since the prize varies.
			var coins = Account.Player.Wallet.Balance((int) CurrencyType.Coin);
			Tap(View<BoxingScreenView>().Punch);
			Assert.NotNull(View<RewardScreenView>());
			Assert.True(Account.Player.Wallet.Balance((int) CurrencyType.Coin) <= coins - 50 + 100);
			AssertWalletMatchesServer();
			// Every server inventory entry must be found by id in the client inventory model, so
			// item prizes reach both sides.
			Assert.All(Account.Player.Inventory, e => Assert.NotNull(Get<IInventoryModel>().GetById(e.Id)));
			// ConfirmPanelView also serves as the alert panel, as the offline start-up test shows,
			// so its absence means no error was shown.
			Assert.Null(View<ConfirmPanelView>());
		}

		[Fact]
		public void DailyRewardShowsAnItemPrizeByItsKey()
		{
			Tap(View<LobbyCameraView>().GoToBoxing);
			// Collects every TextMeshPro text under the Prizes node; the item prize appears as its
			// raw key m60.
			var prizes = View<BoxingScreenView>().Prizes.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text);
			Assert.Contains("m60", prizes);
		}

		[Fact]
		public void DailyRewardAlreadyCollectedElsewhereGivesNothing()
		{
			// Collected on another device: the client still thinks the free punch is ready; the server answers 409.
			Account.Settings.DailyRewardTime = NowMs();
			Tap(View<LobbyCameraView>().GoToBoxing);
			Tap(View<BoxingScreenView>().Punch);

			// The refusal is absorbed quietly: no reward, no alert and no report sent to the
			// server. The client's reward time stays 0 rather than taking the server's value.
			Assert.Null(View<RewardScreenView>());
			Assert.Null(View<ConfirmPanelView>());
			Assert.Empty(GameServerHost.Accounts.Reports);
			Assert.Equal(0, Get<IPlayerModel>().Settings.DailyRewardTime);
			AssertWalletMatchesServer();
		}

		[Fact]
		public void TopListPagesThroughTheEndlessLevels()
		{
			// Scores for endless levels 1 and 2, which the list shows as File 1 and File 2.
			Account.InfiniteScores[1] = 500;
			Account.InfiniteScores[2] = 300;
			// The top list opens by touching its scene object, found by name, not through a view
			// handler.
			Tap(() => Program.TouchObject(GameObject.Find("TopList")));

			var screen = View<TopScoreScreenView>();
			// first is the top row's data. The same object is reread after paging, so the rows are
			// refilled, not rebuilt.
			var first = screen.TopScoreContain.GetChild(0).GetComponent<TopListItemView>().ToplistItemData;
			Assert.Equal("File 1", screen.SubLine.text);
			Assert.Equal("500", first.UserScore.text);
			Assert.Equal("Player1", first.UserName.text);
			// On the first page only the next arrow shows; on the last page only the previous one.
			Assert.True(screen.RightButton.activeSelf);
			Assert.False(screen.LeftButton.activeSelf);

			Tap(screen.OnClickNext);
			Assert.Equal("File 2", screen.SubLine.text);
			Assert.Equal("300", first.UserScore.text);
			Assert.False(screen.RightButton.activeSelf);
			Assert.True(screen.LeftButton.activeSelf);

			Tap(screen.OnClickPrevious);
			Assert.Equal("500", first.UserScore.text);
		}

		[Fact]
		public void ResetStartsANewAccountAndLoadsIt()
		{
			var oldId = Account.UserId;
			Tap(View<TopBarView>().OnSettingsClicked);
			Tap(View<SettingsPanelView>().OnResetClick);
			Tap(View<ConfirmPanelView>().OnConfirmClick);

			// Confirming the reset creates a new server account. The client settings take its id,
			// and the lobby is open again with the settings panel closed.
			Assert.NotEqual(oldId, Account.UserId);
			Assert.Equal(Account.UserId, Get<IPlayerModel>().Settings.UserId);
			Assert.NotNull(View<LobbyScreenView>());
			Assert.Null(View<SettingsPanelView>());
		}

		[Fact]
		public void QuitAsksFirst()
		{
			// Escape in the lobby asks for confirmation instead of quitting.
			Tap(() => Program.PressKey(KeyCode.Escape));
			Tap(View<ConfirmPanelView>().OnCancelClick);
			Assert.False(Application.QuitRequested);
			// Cancelling must leave the camera out of the Blocked state so the lobby answers
			// touches again.
			Assert.NotEqual(CameraState.Blocked, View<LobbyCameraView>().CurrentState);

			Tap(() => Program.PressKey(KeyCode.Escape));
			Tap(View<ConfirmPanelView>().OnConfirmClick);
			Assert.True(Application.QuitRequested);
		}

		[Fact]
		public void TheLobbyAnswersATouchAfterAShopClosesAndTheTeamScreenKeepsItsCamera()
		{
			Tap(View<TopBarView>().OnCoinClick);
			Tap(View<CoinShopScreenView>().OnBackClick);
			// After the coin shop closes, a touch on the first lobby trooper must still open its
			// screen.
			Tap(() => Program.TouchObject(GameObject.Find("LobbyTrooper0")));
			Assert.NotNull(View<TrooperScreenView>());

			Tap(View<TrooperScreenView>().OnBackClick);
			Tap(View<LobbyScreenView>().OnGameStartClicked);
			Tap(View<LevelButtonView>().OnClick);
			Tap(View<TopBarView>().OnCoinClick);
			Tap(View<CoinShopScreenView>().OnBackClick);
			// From the team screen, opening and closing the coin shop must keep the camera on
			// LookingMission.
			Assert.Equal(CameraState.LookingMission, View<LobbyCameraView>().CurrentState);
		}

		[Fact]
		public void TeamScreenTouchesATrooperShowsItsInfoAndEjectsIt()
		{
			Tap(View<LobbyScreenView>().OnGameStartClicked);
			Tap(View<LevelButtonView>().OnClick);
			Tap(() => Program.TouchObject(GameObject.Find("TeamTrooper0")));
			// Touching a team trooper selects it in the team model and opens its screen.
			var first = Get<ITeamModel>().Selected;
			Assert.NotNull(first);
			Tap(View<TrooperScreenView>().OnBackClick);

			Tap(View<TeamScreenView>().OnInfoClick);
			// Info from the team screen opens the trooper screen without its select button.
			Assert.False(View<TrooperScreenView>().SellectTrooperButton.activeSelf);
			Tap(View<TrooperScreenView>().OnBackClick);

			Tap(View<TeamScreenView>().OnEjectClick);
			Assert.DoesNotContain(Get<ITeamModel>().AssignedList, a => a.PlayerTrooper == first);
			Tap(View<TeamScreenView>().OnSellectTrooperClick);
			// After the eject, selecting picks the first assigned trooper and opens its screen.
			Assert.Equal(Get<ITeamModel>().AssignedList[0].PlayerTrooper, Get<ITeamModel>().Selected);
			Assert.NotNull(View<TrooperScreenView>());
		}

		[Fact]
		public void LoadingScreenReportReachesTheServerThenQuits()
		{
			// The loading screen is opened directly by dispatching OpenPanel with its name.
			Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});
			Tap(View<LoadingScreenView>().OnReport);

			var report = GameServerHost.Accounts.Reports.Single();
			Assert.Equal(Account.UserId, report.UserId);
			// The report body is JSON whose Error field must hold UserError as an int.
			Assert.Equal((int) ErrorCode.UserError, (int) Newtonsoft.Json.Linq.JObject.Parse(report.Body)["Error"]);
			Tap(View<ConfirmPanelView>().OnConfirmClick);
			Assert.True(Application.QuitRequested);
		}

		[Fact]
		public void LevelUpScreenOpensInTheLobbyAfterALevelUp()
		{
			// The level is raised on the client model; the screen appears only when the lobby is
			// opened afterwards.
			Get<IPlayerModel>().LevelUp(2);
			Dispatch(SystemEvent.OpenLobby);

			var screen = View<LevelUpScreenView>();
			Assert.Equal(2, screen.CurrentLevel);
			// The top bar label already shows the new level.
			Assert.Equal("2", View<TopBarView>().LevelLabel.text);
			Tap(screen.OnConfirmClick);
			Assert.Null(View<LevelUpScreenView>());

			// Once only.
			Dispatch(SystemEvent.OpenLobby);
			Assert.Null(View<LevelUpScreenView>());
		}
	}
}
