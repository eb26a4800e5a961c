/*
 * Keeps the top bar in step with player, wallet and server events. UpdatePlayerDetail stores which
 * elements to show in _lastState and shows them. HidePlayerDetails shows none, and
 * ShowPlayerDetails restores the stored list, so an update must come first or Show receives null.
 * A balance change passes the wallet's new balance for that currency to the view's counter. XP
 * events refresh required XP, the bar and the level, and a profile image is turned into a sprite
 * kept on both the view and the player model.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;
using UnityEngine;
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.TopBar
{
    public class TopBarMediator : EventMediator
    {
        [Inject]
        public TopBarView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        /// <summary>
        /// Last element list received from UpdatePlayerDetail; it stays null until the first
        /// update.
        /// </summary>
        private TopBarElements[] _lastState;

        public override void OnRegister()
        {
            dispatcher.AddListener(PlayerEvent.XpChanged, OnXpChanged);
            dispatcher.AddListener(PlayerEvent.LevelUp, OnLevelUp);
            dispatcher.AddListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);

            dispatcher.AddListener(GamePlayEvent.UpdatePlayerDetail, OnUpdate);
            dispatcher.AddListener(GamePlayEvent.HidePlayerDetails, OnHide);
            dispatcher.AddListener(GamePlayEvent.ShowPlayerDetails, OnShow);
            dispatcher.AddListener(ServerEvent.ChangeProfileImage, OnProfileImageLoaded);
        }


        private void OnShow(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            view.Show(_lastState);
        }

        private void OnHide(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            view.Show(new TopBarElements[] { });
        }

        private void OnBalanceUpdated(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var currencyType = (CurrencyType)payload.data;
            // The event carries only the currency type; the amount is read from the wallet at the
            // moment of the event.
            view.SetCurrency(currencyType, walletModel.GetBalance(currencyType));

        }

        private void OnXpChanged()
        {

            view.RequiredXp = configModel.GetRequiredXp();
            view.XpBar.value = (7f + 19 * (playerModel.Player.Xp / view.RequiredXp));
            view.LevelLabel.text = playerModel.Player.Level.ToString();
            // The bar's final value comes from the config model's current XP percentage.
            view.XpBar.value = configModel.GetCurrentXpPercentage();
        }

        private void OnLevelUp()
        {
            view.LevelLabel.text = playerModel.Player.Level.ToString();
        }

        private void OnUpdate(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            _lastState = (TopBarElements[])payload.data;
            view.Show(_lastState);
            // After an update the bar is treated as outside a level: the coin button changes
            // screen, and finished counters leave the bar shown.
            view.LevelRunning = false;
        }

        private void OnProfileImageLoaded(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var image = (Texture2D)payload.data;
            // A null image hides the profile picture and clears the player's photo.
            if (image == null)
            {
                view.ProfileImage.sprite = null;
                view.ProfileImage.gameObject.SetActive(false);
                playerModel.Photo = null;
                return;
            }
            view.ProfileImage.gameObject.SetActive(true);
            // The sprite covers the whole texture, and the zero vector puts its pivot at the
            // bottom-left corner.
            var sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2());
            view.ProfileImage.sprite = sprite;
            playerModel.Photo = (sprite);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(PlayerEvent.XpChanged, OnXpChanged);
            dispatcher.RemoveListener(PlayerEvent.LevelUp, OnLevelUp);
            dispatcher.RemoveListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);
            dispatcher.RemoveListener(GamePlayEvent.UpdatePlayerDetail, OnUpdate);
            dispatcher.RemoveListener(GamePlayEvent.HidePlayerDetails, OnHide);
            dispatcher.RemoveListener(GamePlayEvent.ShowPlayerDetails, OnShow);
            dispatcher.RemoveListener(ServerEvent.ChangeProfileImage, OnProfileImageLoaded);
        }
    }
}
