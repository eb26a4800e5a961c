// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad service is not rebuilt here. Once
// initialized with a game id, a placement is ready; showing it plays at once and finishes (a rewarded ad
// counts as watched).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = !string.IsNullOrEmpty(gameId);
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}

		internal static void Reset()
		{
			isInitialized = false;
		}
	}
}
