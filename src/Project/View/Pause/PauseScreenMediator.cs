/*
 * Runs the pause panel. Opening it shows only settings in the top bar, freezes time and stops the
 * trooper. Resume, TryAgain and QuitGame from the view each end or leave the pause, and OnRemove
 * clears the top bar and sets time scale back to 1.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Pause {
	public class PauseScreenMediator : EventMediator {
		[Inject]
		public PauseScreenView view { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }
		public override void OnRegister() {
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] {
				TopBarElements.Settings
			});

			view.dispatcher.AddListener(PauseScreenEvent.TryAgain, OnTryAgain);
			view.dispatcher.AddListener(PauseScreenEvent.Resume, OnResume);
			view.dispatcher.AddListener(PauseScreenEvent.QuitGame, OnQuitGame);

			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
			dispatcher.Dispatch(TrooperEvent.Stop);
		}

		/// <summary>
		/// Takes no payload; destroying the panel leads to OnRemove, which restores time scale 1.
		/// </summary>
		private void OnResume() {
			dispatcher.Dispatch(GamePlayEvent.Resume);
			Destroy(gameObject);
		}

		private void OnQuitGame(IEvent payload) {
			// Throwables are calculated before either quit path. Normal runs set IsFinished before
			// ServerEvent.QuitLevel, so its handlers see the run finished; endless runs dispatch
			// GamePlayEvent.QuitLevel first and set the flag after.
			dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);
			if (gameModel.GameType == GameType.Normal) {
				dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});
				gameModel.IsFinished = true;
				dispatcher.Dispatch(ServerEvent.QuitLevel);
			} else {
				dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});
				dispatcher.Dispatch(GamePlayEvent.QuitLevel);
				gameModel.IsFinished = true;
			}
		}

		private void OnTryAgain(IEvent payload) {
			// The game is marked finished before the retry so that anything reacting to TryAgain
			// sees the current run as ended. An endless run restarts as its finish screen does.
			gameModel.IsFinished = true;
			dispatcher.Dispatch(gameModel.GameType == GameType.Normal ? GamePlayEvent.TryAgain : GamePlayEvent.Restart);
		}
		
		public override void OnRemove() {
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] {
				
			});
			view.dispatcher.RemoveListener(PauseScreenEvent.TryAgain, OnTryAgain);
			view.dispatcher.RemoveListener(PauseScreenEvent.QuitGame, OnQuitGame);
			view.dispatcher.RemoveListener(PauseScreenEvent.Resume, OnResume);
			// Restores normal time whether the panel closed by resume, retry or quit.
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
		}
	}
}
