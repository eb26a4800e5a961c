/*
 * Wraps the AdMob rewarded-video object for AdAdapter: handlers are attached once in Init,
 * OnRewarded marks the current showing as earned, and OnClosed passes that mark to OnAdClosed,
 * which sets CurrentRewardAmount and starts the next load.
 */
using System;
using Assets.Scripts.Service.Ad.Interfaces;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// A Google AdMob rewarded video on the ad unit ZoneId. The ad counts as watched when AdMob
    /// grants the reward before it closes.
    /// </summary>
    public class AdMobRewarded : AdAdapter
    {
        private RewardBasedVideoAd _ad;
        private bool _rewarded;

        public override void Init(IAdServiceInternal adservice, string zone)
        {
            base.Init(adservice, zone);
            // Load uses _ad without a check, so Init must run before any Load, as AdService.Init
            // does.
            _ad = RewardBasedVideoAd.Instance;
            _ad.OnAdRewarded += OnRewarded;
            _ad.OnAdClosed += OnClosed;
            _ad.OnAdFailedToLoad += OnFailedToLoad;
        }

        public override bool IsLoaded
        {
            get { return _ad != null && _ad.IsLoaded(); }
        }

        public override void Load()
        {
            _ad.LoadAd(new AdRequest.Builder().Build(), ZoneId);
        }

        protected override void ShowAd()
        {
            // Cleared before each show, so a reward from an earlier video cannot mark this one as
            // watched; closing before the reward arrives gives OnAdClosed(false) and a reward of
            // 0.
            _rewarded = false;
            _ad.Show();
        }

        public override void Destroy()
        {
            if (_ad == null) return;
            _ad.OnAdRewarded -= OnRewarded;
            _ad.OnAdClosed -= OnClosed;
            _ad.OnAdFailedToLoad -= OnFailedToLoad;
            _ad = null;
        }

        private void OnRewarded(object sender, Reward reward)
        {
            _rewarded = true;
        }

        private void OnClosed(object sender, EventArgs args)
        {
            OnAdClosed(_rewarded);
        }

        private void OnFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.LogWarning("AdMob rewarded video " + ZoneId + " failed to load: " + args.Message);
        }
    }
}
