/*
 * Runs the level-up screen. On registration it blocks the lobby, sends an empty top-bar element
 * list and shows the player's photo. It then fills the reward slots: child 0 holds the trooper
 * unlocked at the player's level, and later children hold the unlocked items. Finally it passes
 * the level to the view and calls Come. Confirm goes back and destroys this object. OnRemove sends
 * the full top-bar list again, unblocks the lobby and removes the view listeners.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Localization;
using Facebook.Unity;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.LevelUp
{
    public class LevelUpScreenMediator : EventMediator
    {

        [Inject]
        public LevelUpScreenView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {


            view.dispatcher.AddListener(LevelUpScreenEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(LevelUpScreenEvent.PlayMusic, OnPlayMusic);

            // The lobby stays blocked until OnRemove dispatches BlockLobby with false.
            dispatcher.Dispatch(GamePlayEvent.BlockLobby, true);

            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);

            SetProfilePicture(playerModel.Photo);

            #region Reward

            var unlockedTrooper = trooperModel.GetUnlockedTrooper(playerModel.Player.Level);

            if (unlockedTrooper == null)
            {

                // With no trooper unlocked at this level, the first reward slot is hidden.
                view.Rewards.GetChild(0).gameObject.SetActive(false);
            }
            else
            {

                // In each reward slot, the slot's second child holds the thumbnail image and the
                // first text component below the slot holds its label.
                view.Rewards.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = unlockedTrooper.Asset.Thumbnail;
                view.Rewards.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = localizationService.GetText(unlockedTrooper.MetaKey);

            }

            var unlockedItems = itemModel.GetUnlockedItem(playerModel.Player.Level);
            // Item i - 1 fills child i. With 4 reward children and 2 items, children 1 and 2 are
            // filled and child 3 is hidden. Items beyond the last child are not shown.
            for (int i = 1; i < view.Rewards.childCount; i++)
            {

                if (i - 1 >= unlockedItems.Count)
                {
                    view.Rewards.GetChild(i).gameObject.SetActive(false);
                    continue;
                }

                view.Rewards.GetChild(i).GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = unlockedItems[i - 1].Asset.Thumbnail;
                view.Rewards.GetChild(i).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = unlockedItems[i - 1].MetaKey;

            }

            #endregion

            view.CurrentLevel = playerModel.Player.Level;

            view.Come();
        }

        private void OnConfirm(IEvent payload)
        {

            dispatcher.Dispatch(Core.Manager.Screen.ScreenEvent.Back);
            Destroy(gameObject);
        }

        private void OnPlayMusic(IEvent payload)
        {

            dispatcher.Dispatch(AudioEvent.Play, "chest");
        }

        private void SetProfilePicture(UnityEngine.Sprite picture)
        {
            // Without a photo, the profile image is cleared and hidden.
            if (picture == null)
            {

                view.ProfileImage.sprite = null;
                view.ProfileImage.gameObject.SetActive(false);
            }
            else
            {
                view.ProfileImage.gameObject.SetActive(true);

                view.ProfileImage.sprite = picture;
            }
        }

        public override void OnRemove()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] { TopBarElements.Profile, TopBarElements.Bullet, TopBarElements.Coin, TopBarElements.Settings, TopBarElements.Medal });
            dispatcher.Dispatch(GamePlayEvent.BlockLobby, false);
            view.dispatcher.RemoveListener(LevelUpScreenEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(LevelUpScreenEvent.PlayMusic, OnPlayMusic);
        }
    }
}
