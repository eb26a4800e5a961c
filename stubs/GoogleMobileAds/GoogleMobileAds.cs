// Stand-in for the Google Mobile Ads Unity plugin types that src/GoogleMobileAds does not hold (GoogleMobileAds.Api):
// the ad request and event argument types, plus interstitial and rewarded-video ads that load at once and, when
// shown, open and close at once (a rewarded video counts as watched: OnAdRewarded before OnAdClosed).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		private AdRequest(Builder builder)
		{
			TestDevices = new List<string>(builder.testDevices);
			Keywords = new HashSet<string>(builder.keywords);
		}

		public List<string> TestDevices { get; private set; }
		public HashSet<string> Keywords { get; private set; }

		public class Builder
		{
			internal readonly List<string> testDevices = new List<string>();
			internal readonly HashSet<string> keywords = new HashSet<string>();

			public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { keywords.Add(keyword); return this; }
			public AdRequest Build() { return new AdRequest(this); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public static class MobileAds
	{
		public static bool Initialized { get; private set; }
		public static void Initialize(string appId) { Initialized = true; }
	}

	/// <summary>A full-screen ad: loads at once; Show opens and closes it at once.</summary>
	public class InterstitialAd
	{
		private bool _loaded;
		private bool _destroyed;

		public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

		public string AdUnitId { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request)
		{
			if (_destroyed) return;
			if (request == null)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
				return;
			}
			_loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded && !_destroyed; }

		public void Show()
		{
			if (!IsLoaded()) return;
			_loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { _destroyed = true; _loaded = false; }
	}

	/// <summary>The rewarded-video ad (one per app): loads at once; Show plays it through, rewards, and closes.</summary>
	public class RewardBasedVideoAd
	{
		private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();
		private bool _loaded;
		private string _adUnitId;

		private RewardBasedVideoAd() { }

		public static RewardBasedVideoAd Instance => _instance;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdCompleted;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			if (request == null)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
				return;
			}
			_adUnitId = adUnitId;
			_loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded; }

		public void Show()
		{
			if (!_loaded) return;
			_loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdCompleted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Back to a fresh start: nothing loaded, no listeners (the frame loop's reset calls it).</summary>
		public static void ResetStandIn()
		{
			_instance._loaded = false;
			_instance._adUnitId = null;
			_instance.OnAdLoaded = null;
			_instance.OnAdFailedToLoad = null;
			_instance.OnAdOpening = null;
			_instance.OnAdStarted = null;
			_instance.OnAdRewarded = null;
			_instance.OnAdClosed = null;
			_instance.OnAdCompleted = null;
			_instance.OnAdLeavingApplication = null;
		}

		public string MediationAdapterClassName() { return _adUnitId == null ? null : "StandInAdapter"; }
	}
}
