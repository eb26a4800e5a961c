/*
 * Wraps the Facebook SDK as an authentication provider. It initializes the SDK and logs in with a
 * fixed permission list, then reads name, id and email from the Graph API and finally the profile
 * picture URL before announcing LoggedIn. Calling Login before the SDK is ready sets
 * _waitingForInit, so the init callback resumes the login. Connected comes from the SDK, so an SDK
 * session that is already active makes OnInitComplete load user data without a new login.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Service.Authentication.Events;
using Facebook.Unity;
using Facebook.Unity.Impl;
using Facebook.Unity.Mobile;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Object = System.Object;

namespace Assets.Scripts.Service.Authentication.Providers.Impl
{
	public class FacebookAuthService : IAuthenticationProvider
	{
		private string _username;
		private string _email;
		private string _userId;
		private string _accessToken;
		private string _photoUrl = string.Empty;
		/// <summary>
		/// Set when Login has to start SDK initialization itself; OnInitComplete then calls Login
		/// instead of reporting Inited.
		/// </summary>
		private bool _waitingForInit;
		private List<string> _permissions;

		[JsonIgnore]
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[JsonIgnore]
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[JsonIgnore]
		public IEventDispatcher Dispatcher
		{
			get { return dispatcher; }
			set { dispatcher = value; }
		}

		public void Init()
		{
			_permissions = new List<string>() { "public_profile", "email", "user_friends", "user_games_activity", "user_birthday" };

			// Once the SDK is ready, a later Init only refreshes the permission list and
			// dispatches nothing.
			if (FB.IsInitialized)
				return;
			FB.Init(OnInitComplete);
		}

		private void OnInitComplete()
		{
			if (_waitingForInit)
			{
				Login();
				_waitingForInit = false;
				return;
			}
			if (FB.IsLoggedIn)
			{
				Debug.Log("fb already logged in");
				FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
			}
			else
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.Inited, ServiceType.Facebook);
			}
		}

		public void Login()
		{
			if (Connected)
				return;

			if (!FB.IsInitialized)
			{
				_waitingForInit = true;
				Debug.Log("fb not initialized");
				FB.Init(OnInitComplete);
				return;
			}
			if (FB.IsLoggedIn)
			{
				Debug.Log("fb already logged in");
				FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
			}
			else
			{
				FB.LogInWithReadPermissions(_permissions, OnLoggedIn);
			}
		}

		private void OnLoggedIn(ILoginResult result)
		{
			// An error and a cancelled login both dispatch LoginError.
			if (result.Error != null)
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, ServiceType.Facebook);
			}
			else if (result.Cancelled)
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, ServiceType.Facebook);
			}
			else
			{
				FB.API("/me?fields=name,email", HttpMethod.GET, OnUserData);
			}
		}

		private void OnUserData(IGraphResult result)
		{
			if (result.Error != null)
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, ServiceType.Facebook);
			}
			else
			{
				_username = result.ResultDictionary["name"].ToString();
				_userId = result.ResultDictionary["id"].ToString();
				// Email is read only when the response contains it; otherwise _email keeps its
				// previous value.
				if (result.ResultDictionary.ContainsKey("email"))
				{
					_email = result.ResultDictionary["email"].ToString();
				}
				// The token comes from the SDK's current session, not from the Graph response.
				_accessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;

				// _photoUrl briefly holds the Graph request path. ProfilePhotoCallback replaces it
				// with the image URL, or leaves the path in place if that request fails.
				_photoUrl = "/me/picture?redirect=false&type=large&width=128&height=128";
				FB.API(_photoUrl, HttpMethod.GET, ProfilePhotoCallback);
			}
		}

		public bool Connected
		{
			// This turns true as soon as the SDK login succeeds, before name, id and email have
			// arrived.
			get
            {
                return FB.IsLoggedIn;
            }
		}

		public string Username
		{
			get { return _username; }
		}

		public string UserId
		{
			get { return _userId; }
		}

		public string AccessToken
		{
			get { return _accessToken; }
		}

		public string PhotoUrl
        {
			get { return _photoUrl; }
            set { _photoUrl = value; }
		}

		public string Email
		{
			get { return _email; }
		}

		public void Logout()
		{
			if (!Connected)
				return;

			FB.LogOut();
			_username = string.Empty;
			_userId = string.Empty;
			_accessToken = string.Empty;
			_photoUrl = string.Empty;
			dispatcher.Dispatch(AuthenticationProviderEvent.Logout, ServiceType.Facebook);
		}

		public ServiceType Type
		{
			get { return ServiceType.Facebook; }
		}

		public int Priority
		{
			get { return 1; }
		}

		private void ProfilePhotoCallback(IGraphResult result)
		{
			if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
			{
				System.Collections.IDictionary data = result.ResultDictionary["data"] as System.Collections.IDictionary;
				_photoUrl = data["url"] as string;
				
			}
			// LoggedIn is dispatched whether or not the picture request succeeded.
			dispatcher.Dispatch(AuthenticationProviderEvent.LoggedIn, ServiceType.Facebook);
		}
	}
}
