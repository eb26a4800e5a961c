/*
 * Tests the services under the screens: switching languages between en and tr, saving and loading
 * the game, loading bundles by layer, and booting without a network. The tests act through models
 * fetched with Get and events on Context's dispatcher. Each checks both visible labels and model
 * state, so a service change that skips its view or its model shows up here.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.View;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Controller.Init;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Authentication.View;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Core.Events;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServiceTests : GameTest
	{
		private static string FacebookLabel()
		{
			// Reads the label of the Translate component inside the Facebook toggle, the label the
			// language test follows.
			return View<FacebookToggleView>().GetComponentInChildren<Translate>().GetComponent<TextMeshProUGUI>().text;
		}

		[Fact]
		public void TheSettingsLanguageSelectorSwitchesTheTextsAndAMissingKeyShowsTheKey()
		{
			// The Facebook toggle's label, on the profile under the settings panel.
			View<TopBarView>().OnProfileClick();
			Idle();
			Assert.Equal("Login", FacebookLabel());
			View<TopBarView>().OnSettingsClicked();
			Idle();

			// One click moves from en to tr: the labels, the setting and the selector update, and
			// GetText formats its argument into the Turkish text.
			View<LanguageSelectorView>().OnClick();
			Idle();
			Assert.Equal("Giriş", FacebookLabel());
			Assert.Equal("tr", Get<IPlayerModel>().Settings.Language);
			Assert.Equal("tr", View<LanguageSelectorView>().Label.text);
			Assert.Equal("Bu silahı 100 altına almak ister misin?", Get<ILocalizationService>().GetText("BuyItemDescription", 100));

			// The selector cycles back; a key with no text gives null, and its label shows the key.
			View<LanguageSelectorView>().OnClick();
			Idle();
			Assert.Equal("en", Get<IPlayerModel>().Settings.Language);
			Assert.Null(Get<ILocalizationService>().GetText("NoSuchKey"));
			View<FacebookToggleView>().GetComponentInChildren<Translate>().SetKey("NoSuchKey");
			Assert.Equal("NoSuchKey", FacebookLabel());
		}

		[Fact]
		public void ASavedGameLoadsBackIntoThePlayerModel()
		{
			var player = Get<IPlayerModel>();
			var name = player.Player.Name;
			player.Settings.Music = 0.25f;
			Dispatch(BaseGameEvent.SaveGame);

			// The name and music are changed in memory after saving, so a successful load is
			// visible.
			player.Player.Name = "Changed";
			player.Settings.Music = 1f;
			var initGame = 0;
			// Counts InitGame dispatches; the load must raise it exactly once.
			Context.dispatcher.AddListener(SystemEvent.InitGame, () => initGame++);
			// The local start-up loads the save on UserChecked.
			Context.commandBinder.Bind(SystemEvent.UserChecked).To<LoadUserDataCommand>();
			Dispatch(SystemEvent.UserChecked);

			Assert.Equal(1, initGame);
			Assert.Equal(name, player.Player.Name);
			Assert.Equal(0.25f, player.Settings.Music);
			// The loaded settings keep the server account's id.
			Assert.Equal(Account.UserId, player.Settings.UserId);
		}

		[Fact]
		public void ABundleLoadsOnItsLayerOnceAndANewOneReplacesIt()
		{
			var bundles = Get<IBundleModel>();
			var loaded = new List<BundleLoadData>();
			// Each Loaded event's BundleLoadData is collected in the order it arrives.
			Context.dispatcher.AddListener(BundleEvent.Loaded, e => loaded.Add((BundleLoadData) ((strange.extensions.dispatcher.eventdispatcher.api.IEvent) e).data));

			bundles.LoadBundle("env1", BundleLayer.Special1);
			Idle();
			Assert.Single(loaded);
			Assert.Equal("env1", loaded[0].Name);
			Assert.Equal(BundleLayer.Special1, loaded[0].Layer);
			var first = loaded[0].Bundle;
			Assert.NotNull(first);

			// The same bundle on its layer is reported again without a new download.
			bundles.LoadBundle("env1", BundleLayer.Special1);
			Idle();
			Assert.Equal(2, loaded.Count);
			// Same instance: a repeat load of a bundle already on its layer sends the stored data
			// again.
			Assert.Same(loaded[0], loaded[1]);

			bundles.LoadBundle("env2", BundleLayer.Special1);
			Idle();
			Assert.Equal("env2", loaded[2].Name);
			// The == check lets the object's own equality decide; for a Unity object that was
			// unloaded it reports null even though the reference remains.
			Assert.True(first == null);
			Assert.Null(loaded[0].Bundle);

			bundles.ClearLayers(new[] { BundleLayer.Special1 });
			// Clearing the layer empties the stored data's bundle.
			Assert.Null(loaded[2].Bundle);
		}

		[Fact]
		public void OfflineTheFirstNetStatusStillLogsInAndTheLoginShowsNoConnection()
		{
			EngineLoop.Reset();
			// Reachability is set before the boot so start-up sees no network from the first
			// check.
			Application.internetReachability = NetworkReachability.NotReachable;
			GameBoot.Boot();
			Idle();

			var alert = View<ConfirmPanelView>();
			Assert.NotNull(alert);
			Assert.Equal("No internet connection.", alert.DescriptionText.text);
			Assert.Null(View<LobbyScreenView>());
		}
	}
}
