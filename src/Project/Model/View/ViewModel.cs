/*
 * Gives views one place to play audio, open panels, update the top bar and fetch localized text,
 * each by dispatching on the context dispatcher or calling the localization service. It also holds
 * the lobby camera view, which is cleared whenever a level loads.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.View
{
	public class ViewModel : IViewModel
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[PostConstruct]
		public void OnPostConstruct()
		{
			dispatcher.AddListener(GamePlayEvent.LoadLevel, OnClearViews);
		}

		private void OnClearViews(IEvent payload)
		{
			LobbyCamera = null;
		}

		public void PlayAudio(string key)
		{
			dispatcher.Dispatch(AudioEvent.Play, key);
		}

		public void ChangeScreen(string name)
		{
			// Opens the named panel on layer 1 and leaves the panels that are already open.
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
			{
				Name = name,
				RemoveAll = false,
				LayerIndex = 1
			});
		}

		public void OpenSettingsPanel()
		{
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new SettingsPanelVo());
		}

		/// <summary>
		/// Dispatches whatever object it is given, so the caller chooses the panel data.
		/// </summary>
		public void OpenCoinShopPanel(object panelVo)
		{
			dispatcher.Dispatch(ScreenEvent.OpenPanel, panelVo);
		}

		public void ChangeTopBar(TopBarElements[] topBarElements)
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, topBarElements);
		}

		public string GetText(string key, object[] args = null)
		{
			return localizationService.GetText(key, args);
		}

		/// <summary>
		/// Set from outside; OnClearViews resets it to null on LoadLevel.
		/// </summary>
		public LobbyCameraView LobbyCamera { get; set; }
	}
}
