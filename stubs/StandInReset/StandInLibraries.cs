// Stand-in bookkeeping (no outside counterpart): puts the outside-library stand-ins with state of their own
// (tweens, Facebook and Google Play sign-in, the store's PayNext, the rewarded-video ads) back to their start,
// for test isolation. UnityEngine.EngineLoop.Reset() calls it.
public static class StandInLibraries
{
	public static void Reset()
	{
		DG.Tweening.DOTween.Clear();
		Facebook.Unity.FB.ResetStandIn();
		GooglePlayGames.PlayGamesPlatform.ResetStandIn();
		GoogleMobileAds.Api.RewardBasedVideoAd.ResetStandIn();
		UnityEngine.Purchasing.StandInStore.PayNext = false;
		UnityEngine.Advertisements.Advertisement.Reset();
	}
}
