// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init / login / Graph API / logout over a
// stand-in account. Not logged in at start; a login the player asks for succeeds with the stand-in account
// (one access token per stand-in user, the same on every login), and FB.API answers Graph paths from that account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			ExpirationTime = expirationTime;
			Permissions = permissions?.ToList() ?? new List<string>();
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	internal class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public string RawResult { get; set; } = string.Empty;
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
		public IList<object> ResultList { get; set; } = new List<object>();
	}

	public static class FB
	{
		/// <summary>The stand-in account a login signs into (tests may replace it before logging in).</summary>
		public static string StandInUserId = "100000000000001";
		public static string StandInUserName = "Stand-in Player";
		public static string StandInEmail = "standin.player@example.com";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
		public static string AppId { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void Init(string appId, string clientToken = null, bool cookie = true, bool logging = true, bool status = true,
			bool xfbml = false, bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US",
			HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
		{
			AppId = appId;
			Init(onInitComplete, onHideUnity, authResponse);
		}

		public static void ActivateApp()
		{
			RequireInit();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			RequireInit();
			var token = new AccessToken(TokenOf(StandInUserId), StandInUserId, DateTime.UtcNow.AddDays(60), permissions);
			AccessToken.CurrentAccessToken = token;
			var result = new Result { AccessToken = token };
			result.ResultDictionary["access_token"] = token.TokenString;
			result.ResultDictionary["user_id"] = token.UserId;
			result.ResultDictionary["granted_permissions"] = string.Join(",", token.Permissions);
			result.RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(result.ResultDictionary);
			callback?.Invoke(result);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogInWithReadPermissions(permissions, callback);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Answers Graph paths from the stand-in account: /me (id, name, email when asked) and /me/picture.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			RequireInit();
			var result = new Result();
			var path = query ?? string.Empty;
			var queryString = string.Empty;
			var q = path.IndexOf('?');
			if (q >= 0)
			{
				queryString = path.Substring(q + 1);
				path = path.Substring(0, q);
			}
			path = "/" + path.Trim('/');
			var args = queryString.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split(new[] { '=' }, 2))
				.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
			var token = AccessToken.CurrentAccessToken;
			if (token == null)
			{
				result.Error = "An active access token must be used to query information about the current user.";
			}
			else if (method != HttpMethod.GET)
			{
				result.Error = "Unsupported method";
			}
			else if (path == "/me" || path == "/" + token.UserId)
			{
				var fields = args.TryGetValue("fields", out var f) ? f.Split(',') : new[] { "id", "name" };
				result.ResultDictionary["id"] = token.UserId;
				foreach (var field in fields)
				{
					if (field == "name") result.ResultDictionary["name"] = StandInUserName;
					else if (field == "email") result.ResultDictionary["email"] = StandInEmail;
				}
			}
			else if (path == "/me/picture" || path == "/" + token.UserId + "/picture")
			{
				// The stand-in account has no photo: the picture's url is empty.
				var data = new Dictionary<string, object>
				{
					{ "url", string.Empty },
					{ "is_silhouette", true },
					{ "width", args.TryGetValue("width", out var w) && int.TryParse(w, out var wi) ? wi : 50 },
					{ "height", args.TryGetValue("height", out var h) && int.TryParse(h, out var hi) ? hi : 50 }
				};
				result.ResultDictionary["data"] = data;
			}
			else
			{
				result.Error = "Unknown path components: " + path;
			}
			result.RawResult = result.Error ?? Newtonsoft.Json.JsonConvert.SerializeObject(result.ResultDictionary);
			callback?.Invoke(result);
		}

		/// <summary>Back to a fresh install: not initialised, not logged in (the frame loop's reset calls it).</summary>
		public static void ResetStandIn()
		{
			IsInitialized = false;
			AppId = null;
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>The user's access token: the game's server knows a Facebook user by it, so a user keeps one.</summary>
		private static string TokenOf(string userId)
		{
			var hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes("fb-token:" + userId));
			return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
		}

		private static void RequireInit()
		{
			if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
		}
	}
}

namespace Facebook.Unity.Mobile
{
	/// <summary>Marker so the namespace exists for the game's using directive.</summary>
	public static class MobileNamespace { }
}

namespace Facebook.Unity.Impl
{
	/// <summary>Marker so the namespace exists for the game's using directive.</summary>
	public static class ImplNamespace { }
}
