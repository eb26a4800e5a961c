using System.Linq;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.View.AmmunitionShop;
using Assets.Scripts.Project.View.CountDown;
using Assets.Scripts.Project.View.Fail;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.View.HudJK;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Project.View.Pause;
using Assets.Scripts.Project.View.Success;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.InfiniteFinish;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests : GameTest
	{
		// Wallet currencies as the server counts them.
		private const int Coin = 0, Bullet = 1, Grenade = 3, Missile = 4;

		private int Balance(int currency)
		{
			return Account.Player.Wallet.GroupList.Single(g => g.CurrencyType == currency).Amount;
		}

		/// <summary>
		/// Lobby start, a tap on the level's button (one more where it is not the selected one, and for the endless one),
		/// then the team screen's start.
		/// </summary>
		private static void StartFromTeamScreen(bool infinite = false, int level = 1)
		{
			View<LobbyScreenView>().OnGameStartClicked();
			Idle();
			if (infinite)
			{
				View<InfiniteLevelButtonView>().OnClick();
				Idle();
				View<InfiniteLevelButtonView>().OnClick();
			}
			else
			{
				var button = UnityEngine.Object.FindObjectsOfType<LevelButtonView>().Single(b => b.Id == level);
				if (!button.Selected) Tap(button.OnClick);
				button.OnClick();
			}
			Idle();
			View<TeamScreenView>().OnStartGameClick();
			Idle();
		}

		[Fact]
		public void LevelScreenSaysComingSoonPastTheLastMissionAndSurvivalForTheEndlessLevel()
		{
			Tap(View<LobbyScreenView>().OnGameStartClicked);
			var screen = View<LevelScreenView>();
			Tap(screen.NextMission);
			Tap(screen.NextMission);
			Assert.Equal("Coming soon", screen.ComingSoonText.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

			Tap(screen.PreviousMission);
			Tap(View<InfiniteLevelButtonView>().OnClick);
			Assert.Equal("- Survive as long as you can<br>", screen.ObjectiveList.text);
		}

		[Fact]
		public void StoryLevelIsPaidPlayedToTheExtractionPointAndRewarded()
		{
			StartFromTeamScreen();
			Assert.NotNull(View<HudScreenView>());
			Assert.Equal(450, Balance(Bullet));
			Assert.Equal(450, Get<IWalletModel>().GetBalance(CurrencyType.Bullet));

			// Off the vehicle, a touch on an enemy has the captain fire at it, a ground tap walks the squad into range of
			// the others, whom the rest of the squad's fire kills: the kill quest is done and the extraction point shows.
			View<HudScreenView>().OnSkipClick();
			Program.Settle();
			Program.TouchObject(GameObject.Find("Enemy2"));
			Program.TouchGround(0, 18);
			for (var i = 0; i < 3; i++) Program.Settle();
			Assert.Equal(3, Get<IGameModel>().DeadEnemyCount);
			Assert.True(GameObject.Find("ExtractionModel").activeInHierarchy);

			// A tap on the extraction point walks the squad there: the level's success, 1300 points, three stars.
			Program.TouchGround(0, 50);
			for (var i = 0; i < 8 && View<SuccessScreenView>() == null; i++) Program.Settle();
			Assert.NotNull(View<SuccessScreenView>());
			Assert.Equal(1100, Balance(Coin));
			Assert.Equal(1100, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
			Assert.Equal(470, Get<IWalletModel>().GetBalance(CurrencyType.Bullet));
			Assert.Equal(3, Account.Result(1).Star);
			// Three stars open the second mission.
			Assert.Equal(3, Get<IMissionModel>().CurrentLevel.Id);

			View<SuccessScreenView>().OnConfirmClick();
			Idle();
			Assert.NotNull(View<LobbyScreenView>());
			Assert.Null(View<SuccessScreenView>());
		}

		[Fact]
		public void FailedLevelIsRetriedAtItsCostWithTheSameTeam()
		{
			StartFromTeamScreen(level: 2);
			IntoEnemyFire();
			// The count-down closed: the level is failed.
			View<CountDownScreenView>().OnClickClose();
			RunUntil(() => View<FailScreenView>() != null);
			View<FailScreenView>().OnTryAgainClick();
			Program.Settle();
			View<ConfirmPanelView>().OnConfirmClick();
			Program.Settle();

			Assert.NotNull(View<HudScreenView>());
			Assert.Equal(400, Balance(Bullet));
			Assert.Equal(3, Get<ITeamModel>().AssignedList.Count);
			Assert.Equal(2, Account.CurrentLevelId);
		}

		[Fact]
		public void PauseAndMapResumeAndPauseQuitsTheLevelAsFailed()
		{
			StartFromTeamScreen();
			View<HudScreenView>().OnPauseClick();
			Idle();
			Assert.NotNull(View<PauseScreenView>());
			Assert.Equal(0f, Time.timeScale);

			View<PauseScreenView>().OnResumeClick();
			Idle();
			Assert.Null(View<PauseScreenView>());
			Assert.Equal(1f, Time.timeScale);

			View<HudScreenView>().OnMapClick();
			Idle();
			Assert.NotNull(View<MapScreenView>());
			View<MapScreenView>().OnBackClick();
			Idle();
			Assert.Null(View<MapScreenView>());
			Assert.Equal(1f, Time.timeScale);

			View<HudScreenView>().OnPauseClick();
			Idle();
			View<PauseScreenView>().OnQuitGameClick();
			Idle();
			Assert.NotNull(View<LobbyScreenView>());
			Assert.Equal(0, Account.CurrentLevelId);
		}

		/// <summary>Off the intro vehicle: the squad stands in the level and the HUD's slots take drags.</summary>
		private static void SkipIntro()
		{
			View<HudScreenView>().OnSkipClick();
			Program.Settle();
		}

		/// <summary>
		/// Off the intro vehicle, a ground tap among level 2's guards: their fire brings the whole squad down, and the
		/// count-down screen comes.
		/// </summary>
		private static void IntoEnemyFire()
		{
			SkipIntro();
			Program.TouchGround(0, 25);
			RunUntil(() => View<CountDownScreenView>() != null, 900);
		}

		[Fact]
		public void GrenadeAndMissileThrowsAreSpentOnTheServer()
		{
			StartFromTeamScreen();
			SkipIntro();
			// The grenade's slot dragged onto Enemy3: it lands there and its blast kills it, not Enemy1 10 m away. The
			// missile's onto Enemy1: the drone flies over and its bombs kill it.
			Program.Drag(GameObject.Find("GrenadeDragger"), new Vector3(5, 0, 30));
			RunUntil(() => GameObject.Find("Enemy3").GetComponent<DamageTaker>().IsDead);
			Assert.False(GameObject.Find("Enemy1").GetComponent<DamageTaker>().IsDead);
			Program.Drag(GameObject.Find("MissileDragger"), new Vector3(-5, 0, 30));
			RunUntil(() => GameObject.Find("Enemy1").GetComponent<DamageTaker>().IsDead);

			Assert.Equal(0, (int)Get<IGameModel>().GrenadeCount);
			Assert.Equal(0, Balance(Grenade));
			Assert.Equal(0, Balance(Missile));
			// A drag is no tap: the ammunition shop stays shut.
			Assert.Null(View<AmmunitionPanelView>());
		}

		[Fact]
		public void ASwipeDownTheScreenLaysTheSquadDownAfterADragUpIt()
		{
			StartFromTeamScreen();
			SkipIntro();
			var layDowns = Heard(TrooperEvent.LayDown);
			// Up the screen from a trooper: no swipe down. Then down from an enemy, still above the troopers: a swipe down.
			Program.Drag(GameObject.FindWithTag("Trooper"), new Vector3(0, 0, 40));
			Assert.Empty(layDowns);
			Program.Drag(GameObject.Find("Enemy1"), new Vector3(-5, 0, 12));
			Assert.Single(layDowns);
		}

		[Fact]
		public void AGrenadeTheSquadWalksOverIsCollectedOnTheServer()
		{
			StartFromTeamScreen(level: 2);
			SkipIntro();
			Program.TouchGround(8, 12);
			RunUntil(() => (int)Get<IGameModel>().GrenadeCount == 2);

			Assert.Equal(2, (int)Get<IGameModel>().GrenadeCount);
			Assert.Equal(2, Balance(Grenade));
		}

		[Fact]
		public void AnEmptyGrenadeSlotOpensTheAmmunitionPanelAndTheBoughtPackComesByParachute()
		{
			Account.Player.Wallet.GroupList.Single(g => g.CurrencyType == Grenade).Amount = 0;
			Get<IPlayerModel>().Player.Wallet.GroupList.Single(g => g.CurrencyType == CurrencyType.Grenade).Amount = 0;
			StartFromTeamScreen(level: 2);
			SkipIntro();
			Program.Drag(GameObject.Find("GrenadeDragger"), new Vector3(0, 0, 20));
			Assert.Equal(0, (int)Get<IGameModel>().GrenadeCount);

			// The pack of three is paid, dropped over the captain, and its crates fall to the squad.
			View<AmmunitionPanelView>().OnBuyClick(0);
			RunUntil(() => (int)Get<IGameModel>().GrenadeCount == 3);
			Assert.Equal(3, Balance(Grenade));
			Assert.Equal(900, Balance(Coin));
		}

		[Fact]
		public void InfiniteLevelSendsCheckpointsAndEndsOnItsFinishScreen()
		{
			StartFromTeamScreen(true);
			Assert.NotNull(View<HudScreenJKView>());
			Assert.Equal(1, Account.CurrentInfiniteLevelId);

			// Off the vehicle, the move stick pushed ahead for five seconds, alone for the first (the squad fires
			// nothing), then with the fire stick aimed ahead: the squad walks, shooting, into the first wave coming from
			// the spawn points ahead and stands there until the waves' fire brings it down; the count-down closed ends
			// the run.
			View<HudScreenJKView>().OnSkipClick();
			Program.Settle();
			Program.HoldJoystick("Horizontal", 0, 1);
			for (var i = 0; i < (int)(1 / EngineLoop.FrameTime); i++)
			{
				EngineLoop.RunFrame();
				Assert.DoesNotContain(Object.FindObjectsOfType<FireBehaviour>(),
					f => f.CompareTag("Trooper") && f.State == FireBehaviourState.Firing);
			}
			Program.HoldJoystick("FireX", 0, 1);
			EngineLoop.RunFrames((int)(4 / EngineLoop.FrameTime));
			Program.HoldJoystick("Horizontal", 0, 0);
			RunUntil(() => View<CountDownScreenView>() != null, 900);
			Assert.True(Get<IGameModel>().DeadEnemyCount > 0);
			Assert.NotNull(Account.LastCheckpoint);

			View<CountDownScreenView>().OnClickClose();
			RunUntil(() => View<InfiniteFinishScreenView>() != null);
			Assert.Equal(0, Account.CurrentInfiniteLevelId);
			Assert.True(Account.InfiniteScores.ContainsKey(1));
		}

		[Fact]
		public void InfiniteLevelsWavesComeFromItsSpawnPointsAndEachKillBringsAnother()
		{
			// The squad stands where it got off: the first wave, three from each spawn point, walks into its fire, and
			// the spawn points send more as it kills them; no exception is logged on the way.
			var exceptions = new System.Collections.Generic.List<string>();
			Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
			StartFromTeamScreen(true);
			View<HudScreenJKView>().OnSkipClick();
			RunUntil(() => Get<IGameModel>().DeadEnemyCount > 6, 900);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void InfiniteQuitFromPauseSendsNoCheckpointAfterIt()
		{
			StartFromTeamScreen(true);
			Tap(View<HudScreenJKView>().OnPauseClick);
			Tap(View<PauseScreenView>().OnQuitGameClick);
			Assert.NotNull(View<InfiniteFinishScreenView>());

			var checkpoints = Heard(ServerEvent.InfiniteLevel);
			EngineLoop.RunFrames((int)(16 / EngineLoop.FrameTime));
			Idle();
			Assert.Empty(checkpoints);
		}

		[Fact]
		public void PauseTryAgainInAnInfiniteLevelStartsTheSameEndlessLevel()
		{
			StartFromTeamScreen(true);
			var loads = Heard(GamePlayEvent.LoadInfiniteLevel);
			Tap(View<HudScreenJKView>().OnPauseClick);
			Tap(View<PauseScreenView>().OnTryAgainClick);

			Assert.Single(loads);
			Assert.NotNull(View<HudScreenJKView>());
			Assert.Equal(1, Account.CurrentInfiniteLevelId);
			Assert.Equal(0, Account.CurrentLevelId);
			Assert.Equal(500, Balance(Bullet));
		}
		[Fact]
		public void TutorialSpendsNothingAndItsEndBindsPauseAgain()
		{
			View<LobbyScreenView>().OnGameStartClicked();
			Idle();
			View<LevelButtonView>().PlayIntro();
			Idle();
			Assert.NotNull(View<HudScreenView>());
			Assert.Equal(1000, Get<IMissionModel>().CurrentLevel.Id);
			Assert.Equal(4, Get<ITeamModel>().AssignedList.Count);

			// Played as its quests ask: the captain's fire blows up the barrel, the squad picks up Nazli's file and walks up
			// the road, where the grenade's slot dragged onto the tire clears it (the server is not told; the back key
			// does not pause); the hostage is freed and the extraction point reached.
			SkipIntro();
			Program.TouchObject(GameObject.Find("BarrelIntro"));
			Program.Settle();
			Program.TouchGround(-8, 20);
			Program.Settle();
			EngineLoop.RunFrames(150);
			Assert.NotNull(GameObject.Find("Nazli"));
			Program.TouchGround(0, 25);
			Program.Settle();
			Program.Drag(GameObject.Find("GrenadeDragger"), new Vector3(-4, 0, 42));
			Program.PressKey(KeyCode.Escape);
			Program.Settle();
			Assert.Equal(1, Balance(Grenade));
			Assert.Null(View<PauseScreenView>());
			Program.TouchGround(10, 33);
			Program.Settle();
			EngineLoop.RunFrames(90);
			Program.TouchGround(0, 50);

			// The tutorial's end (after its 3 s) starts the game again from init: the lobby with the server's team and
			// level; pause (and the server throws) are bound again.
			RunUntil(() => View<LobbyScreenView>() != null, 600);
			Idle();
			Assert.Null(View<HudScreenView>());
			Assert.Equal(1, Get<IMissionModel>().CurrentLevel.Id);
			Assert.Null(Get<ITeamModel>().GetByKey("char04"));
			Assert.Equal(1, Get<ITeamModel>().GetByKey("char03").GetSkillLevel(SkillValueType.Health));
			StartFromTeamScreen();
			Tap(View<HudScreenView>().OnPauseClick);
			Assert.NotNull(View<PauseScreenView>());
		}

		/// <summary>
		/// Frames until done() holds (at most 10 s unless more frames are given); live troopers keep their sensors
		/// thinking, so the game never goes idle once the team is in the level.
		/// </summary>
		private static void RunUntil(System.Func<bool> done, int frames = 300)
		{
			for (var i = 0; i < frames && !done(); i++) EngineLoop.RunFrame();
			Assert.True(done());
		}

		[Fact]
		public void TheLastTrooperRevivedByCoinStandsUpAndTheServerTakesTheCost()
		{
			Account.Player.Wallet.GroupList.Single(g => g.CurrencyType == Coin).Amount = 50;
			Get<IPlayerModel>().Player.Wallet.GroupList.Single(g => g.CurrencyType == CurrencyType.Coin).Amount = 50;
			StartFromTeamScreen(level: 2);
			IntoEnemyFire();
			var last = Get<IGameModel>().LastDeadTrooperVo;
			Assert.True(View<CountDownScreenView>().CoinButton.activeSelf);

			View<CountDownScreenView>().OnClickReviveByCoin();
			RunUntil(() => !last.IsDead);

			Assert.Equal(1, (int)Get<IGameModel>().TeamCount);
			Assert.Equal(0, Balance(Coin));
			Assert.Equal(0, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
			Assert.Equal(100, Get<IGameModel>().NextReviveCost);
			Assert.Null(View<CountDownScreenView>());
		}

		[Fact]
		public void TheCountDownRunsOutIntoTheFailScreen()
		{
			StartFromTeamScreen(level: 2);
			IntoEnemyFire();
			RunUntil(() => View<FailScreenView>() != null);
			Assert.Null(View<CountDownScreenView>());
		}

		[Fact]
		public void TheLevelScreenOffersTheLastLevelWhenItIsTheFirstWithNoStars()
		{
			// Levels 1 to 3 starred and the last, 4, open at no stars.
			foreach (var id in new[] {1, 2, 3, 4})
				Get<IResultModel>().Add(new ResultVo {LevelId = id, Level = Get<IMissionModel>().GetLevelById(id), Score = 1000, Star = id < 4 ? 3 : 0});
			Tap(View<LobbyScreenView>().OnGameStartClicked);
			Assert.Equal(4, Get<IMissionModel>().CurrentLevel.Id);
		}
	}
}
