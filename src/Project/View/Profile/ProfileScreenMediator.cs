/*
 * Mediates the profile screen. On registration it hides the view's elements, subscribes to view
 * and global events, requests the profile from the server and shows any photo already held by the
 * player model. The server's profile reply fills the view, and a failed reply closes the screen. A
 * name check goes from the view to a server request, and the reply comes back as response text on
 * the view. Authentication events open or close the loading panel, and each close asks for the
 * profile again so the screen follows the account. OnRemove detaches every listener that
 * OnRegister added.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Profile
{
    public class ProfileScreenMediator : EventMediator
    {
        #region Injections

        [Inject] public ProfileScreenView view { get; set; }

        [Inject] public IConfigModel configModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public ILocalizationService localizationService { get; set; }

        #endregion

        #region Override methods

        public override void OnRegister()
        {
            // Hidden first so nothing is visible until Init supplies data and the view's
            // ShowElements animates the elements in.
            view.HideElements();
            // Sends an empty element list to the top bar. RewardScreenMediator.OnRemove later
            // sends Bullet, Coin and Settings.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);
            view.dispatcher.AddListener(ProfileScreenEvent.Close, OnClose);
            view.dispatcher.AddListener(ProfileScreenEvent.Reset, OnReset);
            view.dispatcher.AddListener(ProfileScreenEvent.CheckUserName, OnCheckUserName);
            // These listeners are added before ServerEvent.Profile is dispatched below, so a reply
            // raised during that dispatch is still caught.
            dispatcher.AddListener(ServerResponseEvent.ProfileSuccess, Init);
            // OnClose takes no payload, which strange's dispatcher accepts alongside IEvent
            // callbacks.
            dispatcher.AddListener(ServerResponseEvent.ProFileFailed, OnClose);
            dispatcher.AddListener(ServerEvent.CheckUserNameSuccess, OnCheckUserNameResponse);
            dispatcher.AddListener(AuthenticationEvent.LoggedIn, OnCloseLoading);
            dispatcher.AddListener(AuthenticationEvent.LoggingIn, OnOpenLoading);
            dispatcher.AddListener(AuthenticationEvent.Logout, OnCloseLoading);
            dispatcher.AddListener(AuthenticationEvent.Linked, OnLinked);
            dispatcher.AddListener(AuthenticationServiceEvent.Linked, OnCloseLoading);
            dispatcher.AddListener(AuthenticationServiceEvent.AlreadyLinked, OnCloseLoading);
            dispatcher.Dispatch(ServerEvent.Profile);
            // Shows a photo the model may already hold. Init calls SetPhoto again once the profile
            // arrives.
            SetPhoto();
        }

        private void SetPhoto()
        {
            // A null photo leaves the image's enabled state as it was.
            if (playerModel.Photo != null)
            {
                view.ProfileImage.sprite = playerModel.Photo;
                view.ProfileImage.enabled = true;
            }
        }

        private void OnCheckUserName(IEvent payload)
        {
            // The view sends the typed name as a string. Any other payload type makes this cast
            // throw.
            dispatcher.Dispatch(ServerEvent.CheckUserName, (string)payload.data);
        }

        private void OnCheckUserNameResponse(IEvent payload)
        {
            var response = (CheckUserNameResponseVo)payload.data;
            // The status's hash code forms the key suffix. For example, a hash code of 2 gives
            // "ChangeNameResponse2", and a hash code of 0 counts as success on the next line.
            var result = localizationService.GetText("ChangeNameResponse" + response.ChangeNameStatus.GetHashCode());
            view.ShowResponseText(result, response.ChangeNameStatus.GetHashCode() == 0, response.Name);
        }

        private void Init(IEvent payload)
        {
            var vo = (ProfileResponseVo)payload.data;
            // Level comes from the player model and the XP fraction from the config model, not
            // from the response. vo.IsEditable decides whether the edit button shows.
            view.SetProfileData(vo.ProfileImageUrl, vo.UserName, playerModel.Player.Level.ToString(),
                configModel.GetCurrentXpPercentage(), vo.IsEditable);
            SetPhoto();
        }

        private void OnClose()
        {
            // Back is dispatched before the GameObject is destroyed. Destroying it removes this
            // whole screen.
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        private void OnLinked(IEvent payload)
        {
            // Linking also refreshes the wallet, then takes the usual close path, which
            // re-requests the profile. The null payload is never read there.
            dispatcher.Dispatch(ServerEvent.UpdateWallet);
            OnCloseLoading(null);
        }

        private void OnOpenLoading(IEvent payload)
        {
            // true selects the animated loading indicator in ServerLoadingMediator.OnOpen rather
            // than the plain blocker.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);
        }

        private void OnCloseLoading(IEvent payload)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel);
            // Asks for the profile again after each authentication change so the name and
            // editability refresh. The reply arrives in Init.
            dispatcher.Dispatch(ServerEvent.Profile);
        }

        private void OnReset(IEvent payload)
        {
            // The panel is marked not cancellable and its OnCancel does nothing, so only
            // confirming dispatches ResetUser.
            var confirmPanel = new ConfirmPanelVo
            {
                Name = "ConfirmPanel",
                NotCancellable = true,
                Description = localizationService.GetText("ResetDataDescription"),
                OnCancel = delegate { },
                OnConfirm = OnResetConfirm
            };

            dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanel);
        }

        void OnResetConfirm()
        {
            dispatcher.Dispatch(SystemEvent.ResetUser);
        }

        public override void OnRemove()
        {
            // Mirrors OnRegister one for one. A listener left here would keep calling into a
            // destroyed screen.
            view.dispatcher.RemoveListener(ProfileScreenEvent.Close, OnClose);
            view.dispatcher.RemoveListener(ProfileScreenEvent.Reset, OnReset);
            view.dispatcher.RemoveListener(ProfileScreenEvent.CheckUserName, OnCheckUserName);
            dispatcher.RemoveListener(ServerResponseEvent.ProfileSuccess, Init);
            dispatcher.RemoveListener(ServerResponseEvent.ProFileFailed, OnClose);
            dispatcher.RemoveListener(ServerEvent.CheckUserNameSuccess, OnCheckUserNameResponse);
            dispatcher.RemoveListener(AuthenticationEvent.LoggedIn, OnCloseLoading);
            dispatcher.RemoveListener(AuthenticationEvent.LoggingIn, OnOpenLoading);
            dispatcher.RemoveListener(AuthenticationEvent.Logout, OnCloseLoading);
            dispatcher.RemoveListener(AuthenticationEvent.Linked, OnLinked);
            dispatcher.RemoveListener(AuthenticationServiceEvent.Linked, OnCloseLoading);
            dispatcher.RemoveListener(AuthenticationServiceEvent.AlreadyLinked, OnCloseLoading);
        }

        #endregion
    }
}
