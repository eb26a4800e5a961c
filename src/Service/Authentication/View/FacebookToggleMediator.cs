/*
 * Drives a Facebook login/logout toggle. Clicks on the view call the injected Facebook provider,
 * and the provider's LoggedIn, LoginError and Logout events for ServiceType.Facebook update the
 * button label and the logout button. _busy ignores further clicks from the moment one is handled
 * until one of those events arrives.
 */
using Assets.Scripts.Service.Authentication.Providers;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.View
{
	public class FacebookToggleMediator : EventMediator
	{
		private bool _busy;

		[Inject]
		public FacebookToggleView view { get; set; }
		
		[Inject(ServiceType.Facebook)]
		public IAuthenticationProvider authProvider { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(FacebookToggleEvent.Click, OnClick);
			dispatcher.AddListener(Scripts.Service.Authentication.Events.AuthenticationProviderEvent.LoggedIn, OnLoggedIn);
			dispatcher.AddListener(Scripts.Service.Authentication.Events.AuthenticationProviderEvent.LoginError, OnLoginError);
			dispatcher.AddListener(Scripts.Service.Authentication.Events.AuthenticationProviderEvent.Logout, OnLogout);

			// The initial label and logout button match whatever connection state the provider
			// already has.
			view.SetKey(authProvider.Connected ? "Logout" : "Login");
			view.LogoutButton.SetActive(authProvider.Connected);
		}

		private void OnLoginError(IEvent payload)
		{
			// Other providers dispatch the same events, so a null payload or a different
			// ServiceType is ignored.
			if (payload.data == null || (ServiceType) payload.data != ServiceType.Facebook)
				return;
			dispatcher.Dispatch(Scripts.Project.Events.ServerResponseEvent.CloseLoadingPanel);
			view.SetKey("TryAgain");
			_busy = false;
		}

		private void OnLogout(IEvent payload)
		{
			if ((ServiceType) payload.data != ServiceType.Facebook)
				return;
			view.LogoutButton.SetActive(false);
			view.SetKey("Login");
			_busy = false;
		}

		private void OnLoggedIn(IEvent payload)
		{
			if (payload.data == null || (ServiceType) payload.data != ServiceType.Facebook)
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
			// Within this class, only OnLoginError closes the loading panel opened here.
			dispatcher.Dispatch(Scripts.Project.Events.ServerResponseEvent.OpenLoadingPanel,true);
			if (authProvider.Connected)
			{
				authProvider.Logout();
			}
			else
			{
				view.SetKey("Loging in...");
				authProvider.Login();
			}
		}

		/// <summary>
		/// Removes each listener added in OnRegister so a removed view stops reacting to events.
		/// </summary>
		public override void OnRemove()
		{
			dispatcher.RemoveListener(Scripts.Service.Authentication.Events.AuthenticationProviderEvent.LoggedIn,
				OnLoggedIn);
			dispatcher.RemoveListener(
				Scripts.Service.Authentication.Events.AuthenticationProviderEvent.LoginError,
				OnLoginError);
			dispatcher.RemoveListener(
				Scripts.Service.Authentication.Events.AuthenticationProviderEvent.Logout,
				OnLogout);
			view.dispatcher.RemoveListener(FacebookToggleEvent.Click, OnClick);
		}
	}
}
