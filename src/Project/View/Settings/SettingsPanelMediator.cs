/*
 * Runs the settings panel. On registration it subscribes to the view's back, reset and send-mail
 * events, fills the user id and version labels, and shows the quality bars only when no level is
 * running. It also copies five settings fields into a snapshot. On back it compares that snapshot
 * with the live player settings and asks the server to save only if something differs, then goes
 * back and destroys its object. OnRemove unsubscribes and sets the camera state to moving.
 */
using System;
using System.ComponentModel;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Settings
{
	public class SettingsPanelMediator : EventMediator
	{
		/// <summary>
		/// Separate object holding the settings as they were at registration, so later edits to
		/// playerModel.Settings do not change it.
		/// </summary>
		private SettingsVo _firstSettings;
		
        [Inject]
        public SettingsPanelView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public Model.IGameModel gameModel { get; set; }

        [Inject]
        public Service.Localization.ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
	        view.dispatcher.AddListener(SettingsPanelEvent.Back, OnBack);
	        view.dispatcher.AddListener(SettingsPanelEvent.Reset, OnReset);
	        view.dispatcher.AddListener(SettingsPanelEvent.SendMail, OnSendMail);
            
	        dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);

	        view.UserId.text = "User: " + playerModel.Settings.UserId;
	        view.Version.text = "Version: " + Application.version;
	        view.DebugButton.SetActive(false);
	        // Quality controls are hidden while a level is running and shown otherwise.
	        view.QualityBars.SetActive(!gameModel.LevelRunning);
	        
	        // Copied field by field. Only these five fields are checked for changes, so a change
	        // to any other setting, such as UserId, never triggers a server update.
	        _firstSettings = new SettingsVo();
	        _firstSettings.Quality = playerModel.Settings.Quality;
	        _firstSettings.Effects = playerModel.Settings.Effects;
	        _firstSettings.Language = playerModel.Settings.Language;
	        _firstSettings.Music = playerModel.Settings.Music;
	        _firstSettings.RemoveAds = playerModel.Settings.RemoveAds;
        }

        private void OnSendMail()
        {
	        dispatcher.Dispatch(SystemEvent.SendMail);
        }

        private void OnReset(IEvent payload)
        {
	        // The panel cannot be cancelled and OnCancel does nothing, so the user is reset only
	        // through OnConfirm.
	        var confirmPanelVo = new ConfirmPanelVo
	        {
		        Name = "ConfirmPanel",
		        NotCancellable = true,
		        Description = localizationService.GetText("ResetDataDescription"),
		        OnCancel = () => { },
		        OnConfirm = () => dispatcher.Dispatch(SystemEvent.ResetUser)
	        };
	        dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanelVo);
        }

        private void OnBack(IEvent payload)
        {
	        // Opening and closing the panel without edits sends nothing to the server.
	        if (IsSettingsChanged())
	        {
		        dispatcher.Dispatch(ServerEvent.ChangeSettings);
	        }
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        /// <summary>
        /// Returns true at the first field that differs, checked in the order Music, Quality,
        /// Effects, Language, RemoveAds. For example, if only Language changed, the first three
        /// checks pass and it returns true at Language. The order does not affect the result.
        /// </summary>
        private bool IsSettingsChanged()
        {
	        var client = (SettingsVo) playerModel.Settings;
	        if (_firstSettings.Music != client.Music)
	        {
		        return true;
	        }
	        if (_firstSettings.Quality != client.Quality)
	        {
		        return true;
	        }
	        if (_firstSettings.Effects != client.Effects)
	        {
		        return true;
	        }
	        if (_firstSettings.Language != client.Language)
	        {
		        return true;
	        }
	        if (_firstSettings.RemoveAds != client.RemoveAds)
	        {
		        return true;
	        }

	        return false;
        }

        public override void OnRemove()
        {
	        dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, CameraState.Moving);
	        
	        // Removes the three listeners added in OnRegister so the view's events no longer reach
	        // this mediator once it is removed.
	        view.dispatcher.RemoveListener(SettingsPanelEvent.SendMail, OnSendMail);
	        view.dispatcher.RemoveListener(SettingsPanelEvent.Reset, OnReset);
	        view.dispatcher.RemoveListener(SettingsPanelEvent.Back, OnBack);
        }
    }
}
