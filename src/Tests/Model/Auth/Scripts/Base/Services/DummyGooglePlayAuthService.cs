/*
 * Authentication provider for the GooglePlay service type that simulates sign-in locally. Init
 * replays a status stored in PlayerPrefs under the type's name. Login succeeds with fixed
 * credentials and a random username unless Error is set, and Logout drops the connection. Each
 * outcome is reported by dispatching an AuthenticationProviderEvent with Type on the injected
 * context dispatcher, so dispatcher must be set before any method is called.
 */
using System.Collections.Generic;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Authentication.Providers;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Tests.Model.Auth.Scripts.Base.Services
{
	
public class DummyGooglePlayAuthService : IAuthenticationProvider
	{
		private bool _connected;
		private string _username;
		private string _userId = string.Empty;
		/// <summary>
		/// When true, Login dispatches LoginError and leaves the provider disconnected.
		/// </summary>
		public bool Error;
		private string _accessToken;
		private string _photoUrl = string.Empty;
		
		[Inject(ContextKeys.CONTEXT_DISPATCHER)] [JsonIgnore] public IEventDispatcher dispatcher { get; set; }
		
		public void Init()
		{
			if (_connected)
				return;
			
			// If no key is stored, only Inited is dispatched and the provider stays disconnected.
			if (!PlayerPrefs.HasKey(Type.ToString()))
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.Inited, Type);
			}
			else
			{
				var status = PlayerPrefs.GetString(Type.ToString());
				
				// The status is matched by substring, so any value containing "login" counts as
				// connected; a value containing neither substring dispatches nothing.
				if(status.Contains("login"))
				{
					_connected = true;
					
					dispatcher.Dispatch(AuthenticationProviderEvent.LoggedIn, Type);
				}
				else if(status.Contains("lerror"))
				{
					dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, Type);
				}
			}
		}

		public void Login()
		{
			// Once connected, Login returns early without dispatching LoggedIn again.
			if (Connected)
				return;
			
			if(Error)
			{
				dispatcher.Dispatch(AuthenticationProviderEvent.LoginError, Type);
			}
			else
			{
				_userId = "234";
				_accessToken = "asdafpwerskxvjasodf";
                _connected = true;
                _username = GetRandom(new List<string>
                {
                    "John", "Sally", "Jimmy", "Caroline"
                });

                dispatcher.Dispatch(AuthenticationProviderEvent.LoggedIn, Type);
			}
		}

		public bool Connected => _connected;
		public string Username => _username;
		public string UserId => _userId;

		public void Logout()
		{
			if(!Connected)
				return;
			
			// Only the connection flag and username are cleared; UserId and AccessToken keep their
			// values.
			_connected = false;
			_username = string.Empty;
			
			dispatcher.Dispatch(AuthenticationProviderEvent.Logout, Type);
		}

		private static string GetRandom(IList<string> list)
		{
			// With int arguments, Unity's Random.Range excludes the maximum, so a four-name list
			// yields an index from 0 to 3.
			return list[Random.Range(0, list.Count)];
		}

		public string AccessToken => _accessToken;

		public string PhotoUrl
		{
			get { return _photoUrl; }
			set { _photoUrl = value; }
		}

		/// <summary>
		/// Nothing in this class assigns Email, so it stays null.
		/// </summary>
		public string Email { get; private set; }

		public ServiceType Type => ServiceType.GooglePlay;

		public int Priority => 2;
	}
}
