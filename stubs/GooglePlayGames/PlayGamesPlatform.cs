// Stand-in for the Google Play Games plugin types that src/GooglePlayGames does not hold: PlayGamesPlatform,
// PlayGamesClientConfiguration(.Builder) and the names the plugin fragments in src refer to. Not signed in at
// start; an Authenticate the player asks for signs in with a stand-in account.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public interface TokenClient
	{
		string GetEmail();
		string GetIdToken();
		string GetAuthCode();
	}

	/// <summary>The signed-in player as Unity's social API sees it.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		internal PlayGamesLocalUser() { }

		public string userName { get; internal set; } = string.Empty;
		public string id { get; internal set; } = string.Empty;
		public bool authenticated { get; internal set; }
		public bool underage => false;
		public bool isFriend => false;
		public string imageUrl { get; internal set; } = string.Empty;
	}

	public class PlayGamesPlatform
	{
		/// <summary>The stand-in account a sign-in signs into (tests may replace it before signing in).</summary>
		public static string StandInPlayerId = "g01234567890123456789";
		public static string StandInUserName = "Stand-in Player";

		private static PlayGamesPlatform _instance;
		private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();

		private PlayGamesPlatform(BasicApi.PlayGamesClientConfiguration configuration)
		{
			Configuration = configuration;
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null) _instance = new PlayGamesPlatform(BasicApi.PlayGamesClientConfiguration.DefaultConfiguration);
				return _instance;
			}
		}

		public BasicApi.PlayGamesClientConfiguration Configuration { get; private set; }

		/// <summary>Back to a fresh start: no instance, nobody signed in (the frame loop's reset calls it).</summary>
		public static void ResetStandIn()
		{
			_instance = null;
			DebugLogEnabled = false;
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			if (_instance == null) _instance = new PlayGamesPlatform(configuration);
		}

		/// <summary>Returns the platform instance (created on first use).</summary>
		public static PlayGamesPlatform Activate()
		{
			// Activate only returns the instance in this stub; the plugin's Activate also sets
			// Social.Active to it, so Unity's Social calls are not routed here.
			return Instance;
		}

		public ILocalUser localUser => _localUser;

		public bool IsAuthenticated() { return _localUser.authenticated; }

		/// <summary>A sign-in the player asks for: succeeds with the stand-in account.</summary>
		public void Authenticate(Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		/// <summary>A silent sign-in only succeeds for a player already signed in this session.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			// A silent request never signs anyone in here, so its callback gets true only if the
			// player is already signed in. In the plugin a silent sign-in tries Google's sign-in
			// without showing UI and can succeed.
			if (!silent && !_localUser.authenticated)
			{
				_localUser.id = StandInPlayerId;
				_localUser.userName = StandInUserName;
				_localUser.authenticated = true;
			}
			callback?.Invoke(_localUser.authenticated);
		}

		public void SignOut()
		{
			_localUser.authenticated = false;
			_localUser.id = string.Empty;
			_localUser.userName = string.Empty;
		}

		public string GetUserId() { return _localUser.authenticated ? _localUser.id : "0"; }

		public string GetUserDisplayName() { return _localUser.authenticated ? _localUser.userName : string.Empty; }

		/// <summary>The stand-in account has no avatar: an empty URL.</summary>
		public string GetUserImageUrl() { return _localUser.authenticated ? _localUser.imageUrl : null; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		private PlayGamesClientConfiguration(Builder builder)
		{
			EnableSavedGames = builder.enableSavedGames;
			RequireGooglePlus = builder.requireGooglePlus;
			IsHidingPopups = builder.hidePopups;
		}

		public bool EnableSavedGames { get; private set; }
		public bool RequireGooglePlus { get; private set; }
		public bool IsHidingPopups { get; private set; }

		public class Builder
		{
			internal bool enableSavedGames;
			internal bool requireGooglePlus;
			internal bool hidePopups;

			public Builder EnableSavedGames() { enableSavedGames = true; return this; }
			public Builder RequireGooglePlus() { requireGooglePlus = true; return this; }
			public Builder EnableHidePopups() { hidePopups = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(this); }
		}
	}

	public enum CommonStatusCodes
	{
		SuccessCached = -1, Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3,
		SignInRequired = 4, InvalidAccount = 5, ResolutionRequired = 6, NetworkError = 7, InternalError = 8,
		ServiceInvalid = 9, DeveloperError = 10, LicenseCheckFailed = 11, Error = 13, Interrupted = 14, Timeout = 15,
		Canceled = 16, ApiNotConnected = 17, AuthApiInvalidCredentials = 3000, AuthApiAccessForbidden = 3001,
		AuthApiClientError = 3002, AuthApiServerError = 3003, AuthTokenError = 3004, AuthUrlResolution = 3005
	}

	public enum ResponseStatus
	{
		Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3,
		VersionUpdateRequired = -4, Timeout = -5
	}

	public class PlayerStats
	{
		public bool Valid { get; set; }
		public int NumberOfPurchases { get; set; }
		public float AvgSessonLength { get; set; }
		public int DaysSinceLastPlayed { get; set; }
		public int NumberOfSessions { get; set; }
		public float SessPercentile { get; set; }
		public float SpendPercentile { get; set; }
		public float SpendProbability { get; set; }
		public float ChurnProbability { get; set; }
		public float HighSpenderProbability { get; set; }
		public float TotalSpendNext28Days { get; set; }
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
		string Id { get; }
		string Name { get; }
		string Description { get; }
		string ImageUrl { get; }
		ulong CurrentCount { get; }
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
		public EndpointDetails(string endpointId, string name, string serviceId)
		{
			EndpointId = endpointId;
			Name = name;
			ServiceId = serviceId;
		}

		public string EndpointId { get; }
		public string Name { get; }
		public string ServiceId { get; }
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
		public string MatchId { get; set; }
	}

	public class Invitation
	{
		public string InvitationId { get; set; }
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration : IDisposable
	{
		/// <summary>
		/// Dispose frees nothing in this stub, unlike the plugin's, which releases a native
		/// configuration handle.
		/// </summary>
		public void Dispose() { }
	}
}
