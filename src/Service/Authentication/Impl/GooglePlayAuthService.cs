/*
 * Wraps Google Play Games sign-in as an authentication provider that reports progress through the
 * shared event dispatcher, with ServiceType.GooglePlay as the payload of each event. Init
 * activates the platform and then does one of two things: it waits for a manual Login, or it signs
 * in at once if a PlayerPrefs flag from an earlier session exists. OnAuthenticate caches the
 * player's name and id and sets that flag, and Logout clears both.
 */
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Authentication.Providers;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Service.Authentication.Impl
{
	public class GooglePlayAuthService : IAuthenticationProvider
	{
		private string _username;
		private string _userId;
		private bool _connected;
		private PlayGamesPlatform _service;
		private bool _debugMode;

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		public IEventDispatcher Dispatcher
		{
			get { return dispatcher; }
			set { dispatcher = value; }
		}

		private void Log(string message)
		{
			_debugMode = false;
			if (_debugMode) {
				Debug.Log (message);
			}
		}

		public void Init()
		{
			PlayGamesClientConfiguration clientConfiguration = new PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.InitializeInstance(clientConfiguration);
			_service = PlayGamesPlatform.Activate();
			// The PlayerPrefs key is the class's full type name. It is written only after a
			// successful authentication and deleted on Logout, so its presence means the player
			// signed in before and sign-in can start without waiting for input.
			if (!PlayerPrefs.HasKey(GetType().FullName))
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.Inited, ServiceType.GooglePlay);
				return;
			}
			Login();
		}

		public void Login()
		{
			Log("GooglePlayAuthService.Login");
			// A connected player skips a second Authenticate call, and the result always arrives
			// later in OnAuthenticate.
			if (Connected)
				return;
			_service.Authenticate(OnAuthenticate);
		}

		private void OnAuthenticate(bool result)
		{
			Log("GooglePlayAuthService.OnAuthenticate");
			if (result)
			{
				_connected = true;
				_username = _service.localUser.userName;
				_userId = _service.localUser.id;
				PlayerPrefs.SetInt(GetType().FullName, 1);
				dispatcher.Dispatch(AuthenticationProviderEvent.LoggedIn, ServiceType.GooglePlay);
			}
			else
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, ServiceType.GooglePlay);
			}
		}

		public bool Connected
		{
			get { return _connected; }
		}

		public string Username
		{
			get { return _username; }
		}

		public string UserId
		{
			get { return _userId; }
		}

		public void Logout()
		{
			if (!Connected)
				return;

			_connected = false;
			_service.SignOut();
			// After logout the name reads "None" rather than null or empty.
			_username = "None";
			_userId = string.Empty;
			PlayerPrefs.DeleteKey(GetType().FullName);
			dispatcher.Dispatch(AuthenticationProviderEvent.Logout, ServiceType.GooglePlay);
		}

		public string AccessToken
		{
			get { return _userId; }
		}

		public ServiceType Type
		{
			get { return ServiceType.GooglePlay; }
		}

		public int Priority
		{
			get { return 2; }
		}

		public string PhotoUrl
		{
			get
			{
				// Until authentication succeeds this returns an empty string without asking the
				// platform for an image.
				if (!_connected)
					return string.Empty;

				return _service.GetUserImageUrl();
			}
		}

		public string Email
		{
			get { return string.Empty; }
		}
	}
}
