/*
 * Drives the Google Play sign-in button. A click from the view starts either a logout or a login
 * on the injected Google Play provider. The provider's LoggedIn, LoginError and Logout events on
 * the context dispatcher then update the label and the logout button. OnRegister and OnRemove add
 * and remove the same four listeners.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Authentication.Vo;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Service.Authentication.View
{

    public class GooglePlayToggleMediator : EventMediator
    {

        /// <summary>
        /// Set by OnClick and cleared by each Google Play LoggedIn, LoginError or Logout event;
        /// while it is true, further clicks are ignored.
        /// </summary>
        private bool _busy;

        [Inject]
        public GooglePlayToggleView view { get; set; }

        [Inject(ServiceType.GooglePlay)]
        public IAuthenticationProvider authProvider { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(GooglePlayToggleEvent.Click, OnClick);
            dispatcher.AddListener(AuthenticationProviderEvent.LoggedIn, OnLoggedIn);
            dispatcher.AddListener(AuthenticationProviderEvent.LoginError, OnLoginError);
            dispatcher.AddListener(AuthenticationProviderEvent.Logout, OnLogout);

            // The starting label and logout button follow whether the provider is already
            // connected at registration.
            view.SetKey(authProvider.Connected ? "Logout" : "Login");
            view.LogoutButton.SetActive(authProvider.Connected);
        }

        private void OnLoginError(IEvent payload)
        {
            // Other providers raise these same events on this dispatcher, so payloads that are
            // null or carry another ServiceType are skipped.
            if (payload.data == null || (ServiceType)payload.data != ServiceType.GooglePlay)
                return;

            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel);
            view.SetKey("TryAgain");
            _busy = false;
        }

        private void OnLogout(IEvent payload)
        {
            if ((ServiceType)payload.data != ServiceType.GooglePlay)
                return;

            view.LogoutButton.SetActive(false);
            view.SetKey("Login");
            _busy = false;
        }

        private void OnLoggedIn(IEvent payload)
        {
            if (payload.data == null || (ServiceType)payload.data != ServiceType.GooglePlay)
                return;

            view.LogoutButton.SetActive(true);
            view.SetKey("Logout");
            _busy = false;
        }

        private void OnClick(IEvent payload)
        {
            if (_busy)
                return;

            _busy = true;

            // Within this mediator, the loading panel opened here is closed only in OnLoginError.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            if (authProvider.Connected)
            {
                authProvider.Logout();
            }
            else
            {
                // This interim label stays until a LoggedIn or LoginError event replaces it; the
                // logout branch leaves the label as it is.
                view.SetKey("Loging in...");
                authProvider.Login();
            }
        }


        /// <summary>
        /// Removes the listeners added in OnRegister, so a destroyed view no longer reacts to
        /// provider events.
        /// </summary>
        public override void OnRemove()
        {

            dispatcher.RemoveListener(AuthenticationProviderEvent.LoggedIn, OnLoggedIn);
            dispatcher.RemoveListener(AuthenticationProviderEvent.LoginError, OnLoginError);
            dispatcher.RemoveListener(AuthenticationProviderEvent.Logout, OnLogout);
            view.dispatcher.RemoveListener(GooglePlayToggleEvent.Click, OnClick);
        }


    }
}
