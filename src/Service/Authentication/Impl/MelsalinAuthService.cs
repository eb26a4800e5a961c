/*
 * Handles device and linked-account authentication against the game's backend. Each command is
 * sent as a RequestVo through IBackendService, and the numeric response code becomes an
 * AuthenticationServiceEvent. A device login answered with 102 triggers Register, and a
 * registration answered with 301 loops back into Login, so a first run can chain login, register
 * and login again. LastData keeps the latest request body and its serialized response for reports,
 * and every error, assert or exception Unity logs is also sent to the backend as a report.
 */
using System;
using System.Diagnostics;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Localization;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Service.Authentication.Impl
{
	public class MelsalinAuthService : IAuthenticationService
	{
		private bool _connected;
		private string _userId;
		private bool _isDeviceAccount;
		private string _accessToken;
		/// <summary>
		/// Read once when the instance is created; it is the external id for device accounts and is
		/// sent with every register and login request.
		/// </summary>
		private string DeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		
		/// <summary>
		/// Holds the body of the latest register, login, link or reset request, and the callback
		/// appends " &gt;&gt; " plus the serialized response. Each new request replaces it, so only
		/// the most recent exchange is kept.
		/// </summary>
		private string LastData;

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IBackendService backendService { get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }

		public bool Connected
		{
			get { return _connected; }
		}

		public string UserId
		{
			get { return _userId; }
		}

		public bool IsDeviceAccount
		{
			get { return _isDeviceAccount; }
		}

		public string AccessToken
		{
			get { return _accessToken; }
		}

		/// <summary>
		/// Hooks Unity's log stream and restores the backend user id saved by an earlier
		/// registration, so UserId is available before any login completes.
		/// </summary>
		[PostConstruct]
		public void OnPostConstruct()
		{
			Application.logMessageReceived += ApplicationOnLogMessageReceived;
			if (PlayerPrefs.HasKey(UserIdKey))
			{
				_userId = PlayerPrefs.GetString(UserIdKey);
			}
		}

		private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType logType)
		{
			// Plain logs and warnings are skipped; errors, asserts and exceptions are reported
			// with the stack trace as request text and the message as response text.
			if (logType == LogType.Log || logType == LogType.Warning)
				return;

			Report(stackTrace, condition);
		}

		private string UserIdKey
		{
			get { return GetType().FullName + ".userId"; }
		}

		/// <summary>
		/// Registers a device-only account: the device id also serves as external id, and email,
		/// name and photo are empty.
		/// </summary>
		public void Register()
		{
			Register(ServiceType.Default, DeviceId, string.Empty, string.Empty, string.Empty);
		}

		public void Register(ServiceType type, string externalId, string email, string username, string photourl)
		{
			RequestVo requestVo = new RequestVo
			{
				Command = "register",
				Type = RequestType.POST.ToString(),
				Callback = OnRegistered
			};
			RegisterRequestVo vo = new RegisterRequestVo
			{
				Type = GetLoginType(type),
				ExternalId = externalId,
				DeviceId = DeviceId,
				LanguageCode = localizationService.GetDefaultLanguageCode(),
				Email = email,
				UserName = username,
				PhotoUrl = photourl
			};
			requestVo.SetData(vo);
			LastData = requestVo.Data;
			backendService.Request(requestVo);
		}

		private void OnRegistered(RequestVo vo)
		{
			RegisterResponseVo data = vo.Response.GetData<RegisterResponseVo>();

			LastData = LastData + " >> " + JsonConvert.SerializeObject(vo.Response);

			// 100 dispatches Registered. 301 also carries a user id, which is stored, but then a
			// device login follows instead of an event. Any other code becomes RegisterError.
			switch (vo.Response.responseCode)
			{
				case 100:
					// Saved under UserIdKey so OnPostConstruct can restore it on the next launch.
					PlayerPrefs.SetString(UserIdKey, data.UserId.ToString());
					_userId = data.UserId.ToString();
					dispatcher.Dispatch(AuthenticationServiceEvent.Registered);
					break;
				case 301:
					PlayerPrefs.SetString(UserIdKey, data.UserId.ToString());
					_userId = data.UserId.ToString();
					Login();
					break;
				default:
					dispatcher.Dispatch(AuthenticationServiceEvent.RegisterError);
					break;
			}
		}

		public void Login()
		{
			LoginInner(LoginType.DEVICE, DeviceId);
		}

		public void Login(ServiceType type, string accessToken)
		{
			LoginInner(GetLoginType(type), accessToken);
		}

		private void LoginInner(LoginType type, string accessToken)
		{
			RequestVo requestVo = new RequestVo
			{
				Command = "login",
				Type = RequestType.POST.ToString(),
				Callback = OnLogin
			};
			LoginRequestVo vo = new LoginRequestVo(type, accessToken, DeviceId, GetPlatform());
			requestVo.SetData(vo);
			LastData = requestVo.Data;
			backendService.Request(requestVo);
		}

		private void OnLogin(RequestVo vo)
		{
			try
			{
				LastData = LastData + " >> " + JsonConvert.SerializeObject(vo.Response);
				// 100 is success. 102 starts a device registration. 103 asks for a version check.
				// 101 and 104 both map to AlreadyLoggedIn. Any other code, and any exception while
				// reading the response, becomes LoginError.
				switch (vo.Response.responseCode)
				{
					case 103:
						dispatcher.Dispatch(SystemEvent.CheckVersion);
						break;
					case 100:
						// Connected, the token and the device-account flag are set only in this
						// branch.
						_connected = true;
						LoginResponseVo data = vo.Response.GetData<LoginResponseVo>();
						_isDeviceAccount = data.IsDeviceAccount;
						_accessToken = data.Token;
						_userId = data.UserId.ToString();
						dispatcher.Dispatch(AuthenticationServiceEvent.LoggedIn);
						break;
					case 102:
						Register();
						break;
					case 101:
					case 104:
						dispatcher.Dispatch(AuthenticationServiceEvent.AlreadyLoggedIn);
						break;
					default:
						dispatcher.Dispatch(AuthenticationServiceEvent.LoginError);
						break;
				}
			}
			catch (Exception)
			{
				dispatcher.Dispatch(AuthenticationServiceEvent.LoginError);
			}
		}

		public void Link(ServiceType type, string accessToken, string photoUrl, string email, string userName)
		{
			RequestVo requestVo = new RequestVo
			{
				Command = "link",
				Type = RequestType.POST.ToString(),
				Callback = OnAccountLinked
			};
			LinkRequestVo vo = new LinkRequestVo(GetLoginType(type), accessToken, photoUrl, email, userName);
			requestVo.SetData(vo);
			LastData = requestVo.Data;
			backendService.Request(requestVo);
		}

		private void OnAccountLinked(RequestVo vo)
		{
			try
			{
				LinkResponseVo data = vo.Response.GetData<LinkResponseVo>();
				LastData = LastData + " >> " + JsonConvert.SerializeObject(vo.Response);
				ServiceType serviceType = LoginTypeToServiceType(data.LinkType);
				// 1 maps to Linked, 100 to AlreadyLinked, 200 to SwitchUser and 250 to
				// ProviderRegister. Each event carries the ServiceType converted back from the
				// response's link type, while the catch path dispatches LinkError with no payload.
				switch (data.ResponseCode)
				{
					case 1:
						dispatcher.Dispatch(AuthenticationServiceEvent.Linked, serviceType);
						break;
					case 100:
						dispatcher.Dispatch(AuthenticationServiceEvent.AlreadyLinked, serviceType);
						break;
					case 200:
						dispatcher.Dispatch(AuthenticationServiceEvent.SwitchUser, serviceType);
						break;
					case 250:
						dispatcher.Dispatch(AuthenticationServiceEvent.ProviderRegister, serviceType);
						break;
					default:
						dispatcher.Dispatch(AuthenticationServiceEvent.LinkError, serviceType);
						break;
				}
			}
			catch (Exception)
			{
				dispatcher.Dispatch(AuthenticationServiceEvent.LinkError);
			}
		}

		/// <summary>
		/// Sends no body and leaves LastData alone; the caller's callback receives the raw
		/// response.
		/// </summary>
		public void Logout(ServiceCallback callback)
		{
			RequestVo requestVo = new RequestVo
			{
				Command = "logout",
				Type = RequestType.POST.ToString(),
				Callback = callback
			};
			backendService.Request(requestVo);
		}

		public void Reset()
		{
			RequestVo requestVo = new RequestVo
			{
				Command = "reset",
				Type = RequestType.GET.ToString(),
				Callback = OnReset
			};
			requestVo.SetData(string.Empty);
			LastData = requestVo.Data;
			backendService.Request(requestVo);
		}

		private void OnReset(RequestVo vo)
		{
			LastData = LastData + " >> " + JsonConvert.SerializeObject(vo.Response);

			// On success the stored user id is removed from PlayerPrefs, so the next launch starts
			// without one.
			if (vo.Response.success)
			{
				PlayerPrefs.DeleteKey(UserIdKey);
				dispatcher.Dispatch(AuthenticationServiceEvent.Reset);
			}
			else
			{
				dispatcher.Dispatch(AuthenticationServiceEvent.ResetError);
			}
		}

		/// <summary>
		/// Sends the caller's text as the report request and LastData, the latest exchange, as the
		/// report response.
		/// </summary>
		public void Report(string errorInfo)
		{
			ReportVo vo = new ReportVo
			{
				Error = ErrorCode.UserError,
				Source = ErrorSource.Authentication,
				UserId = UserId,
				DeviceId = SystemInfo.deviceUniqueIdentifier,
				ReportRequest = errorInfo,
				ReportResponse = LastData
			};
			RequestVo requestVo = new RequestVo
			{
				Command = "report",
				Type = RequestType.POST.ToString()
			};
			requestVo.SetData(vo);
			backendService.Request(requestVo);
		}
		
		/// <summary>
		/// Both texts come from the caller; the log handler uses this overload.
		/// </summary>
		public void Report(string errorInfo, string errorInfo2)
		{
			ReportVo vo = new ReportVo
			{
				Error = ErrorCode.UserError,
				Source = ErrorSource.Authentication,
				UserId = UserId,
				DeviceId = SystemInfo.deviceUniqueIdentifier,
				ReportRequest = errorInfo,
				ReportResponse = errorInfo2
			};
			RequestVo requestVo = new RequestVo
			{
				Command = "report",
				Type = RequestType.POST.ToString()
			};
			requestVo.SetData(vo);
			backendService.Request(requestVo);
		}

		/// <summary>
		/// ConditionalAttribute drops every call to Log from builds where DEVELOPMENT_BUILD is not
		/// defined.
		/// </summary>
		[Conditional("DEVELOPMENT_BUILD")]
		private void Log(string message)
		{
			Debug.LogWarning("MelsalinAuthService > " + message);
		}

		private static string GetPlatform()
		{
			// Always returns "ANDROID", whatever platform is running.
			return "ANDROID";
		}

		/// <summary>
		/// Service types not listed fall back to DEVICE, the same as Default.
		/// </summary>
		private LoginType GetLoginType(ServiceType type)
		{
			switch (type)
			{
				case ServiceType.Default:
					return LoginType.DEVICE;
				case ServiceType.GooglePlay:
					return LoginType.GOOGLE;
				case ServiceType.Facebook:
					return LoginType.FACEBOOK;
				case ServiceType.GameCenter:
					return LoginType.GAMECENTER;
				default:
					return LoginType.DEVICE;
			}
		}

		/// <summary>
		/// The inverse of GetLoginType: a login type that matches none of the checks gives Default.
		/// </summary>
		private ServiceType LoginTypeToServiceType(LoginType type)
		{
			ServiceType serviceType = ServiceType.Default;
			if (type == LoginType.DEVICE)
			{
				serviceType = ServiceType.Default;
			}
			if (type == LoginType.FACEBOOK)
			{
				serviceType = ServiceType.Facebook;
			}
			if (type == LoginType.GAMECENTER)
			{
				serviceType = ServiceType.GameCenter;
			}
			if (type == LoginType.GOOGLE)
			{
				serviceType = ServiceType.GooglePlay;
			}
			return serviceType;
		}
	}
}
