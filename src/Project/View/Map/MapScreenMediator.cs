/*
 * Runs the in-game map panel. On registration it shows only the settings button in the top bar,
 * freezes time and turns the map camera on. It then fills the objectives and the level caption
 * from either the mission model or the endless-level model, chosen by game type. Back, Restart and
 * Setting come from the view's dispatcher: Back resumes play and destroys the panel, and Restart
 * hands over to a delayed retry. OnRemove undoes the listeners, the top bar and the map camera.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Tracking;
using System.Collections;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Map {
	public class MapScreenMediator : EventMediator {
		[Inject]
		public MapScreenView view { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		[Inject]
		public IInfiniteLevelModel infiniteLevelModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }
		
		[Inject]
		public ITeamModel teamModel { get; set; }
		
		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		public override void OnRegister() {
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] {
				TopBarElements.Settings
			});
			view.dispatcher.AddListener(MapScreenEvent.Back, OnResume);
			view.dispatcher.AddListener(MapScreenEvent.Restart, OnRestart);
			view.dispatcher.AddListener(MapScreenEvent.Setting, OnSetting);

			// Time scale 0 freezes scaled game time while the map is open; OnRestart sets it back
			// to 1 before it waits.
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
			if (gameModel.GameType == GameType.Normal) {
				NormalInit();
			} else {
				InfiniteInit();
			}
		}

		/// <summary>
		/// Builds a single objective with order 1, so FillObjectives shows it in the first row; the
		/// caption takes the endless level's mission id and level id.
		/// </summary>
		private void InfiniteInit() {
			view.FillObjectives(new[] {
				new QuestVo {
					MetaOrder = 1,
					MetaKey = "Survival"
				}
			});
			dispatcher.Dispatch(GamePlayEvent.SetMapCamera, true);
			
			view.MapImage.texture = MapCamera.RTexture;
			var msg = view.model.GetText("LevelInfo");
			// The localized LevelInfo text is used as a format string with two arguments, the
			// mission value and the level id.
			msg = string.Format(msg, infiniteLevelModel.CurrentLevel.MissionId, infiniteLevelModel.CurrentLevel.Id);
			view.LevelInfo.text = msg;
		}

		private void NormalInit() {
			view.FillObjectives(missionModel.CurrentLevel.QuestList);
			dispatcher.Dispatch(GamePlayEvent.SetMapCamera, true);
			
			view.MapImage.texture = MapCamera.RTexture;
			var msg = view.model.GetText("LevelInfo");
			// Normal runs fill the same two arguments with the mission's MetaIndex and the current
			// level's Id.
			msg = string.Format(msg, missionModel.Current.MetaIndex, missionModel.CurrentLevel.Id);
			view.LevelInfo.text = msg;
		}

		private void OnRestart(IEvent payload) {
			// Time scale goes back to 1 first because WaitForSeconds counts scaled time and would
			// never finish at 0.
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {
				Name = "LoadingScreen"
			});
			// The coroutine runs on the context view's component, so its lifetime follows that
			// object and not this panel.
			contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
		}

		private IEnumerator TryAgainInner() {
			yield return new WaitForSeconds(.3f);
			dispatcher.Dispatch(GamePlayEvent.TryAgain);
		}

		private void OnResume(IEvent payload) {
			dispatcher.Dispatch(GamePlayEvent.Resume);
			// Destroying the panel object ends mediation; OnRemove then drops the listeners and
			// turns the map camera off.
			Destroy(gameObject);
		}

		private void OnSetting(IEvent payload) {
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new SettingsPanelVo());
		}

		public override void OnRemove() {
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] {
			});
			view.dispatcher.RemoveListener(MapScreenEvent.Back, OnResume);
			view.dispatcher.RemoveListener(MapScreenEvent.Restart, OnRestart);
			view.dispatcher.RemoveListener(MapScreenEvent.Setting, OnSetting);
			dispatcher.Dispatch(GamePlayEvent.SetMapCamera, false);
		}
	}
}
