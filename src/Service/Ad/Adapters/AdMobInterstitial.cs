/*
 * Wraps one AdMob interstitial for AdAdapter: Load swaps in a fresh ad object, ShowAd plays it,
 * and its close event goes to the base OnAdClosed, which reports the zone and starts the next
 * load.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// A Google AdMob interstitial on the ad unit ZoneId; a new ad is made for every load.
    /// </summary>
    public class AdMobInterstitial : AdAdapter
    {
        private InterstitialAd _ad;

        public override bool IsLoaded
        {
            get { return _ad != null && _ad.IsLoaded(); }
        }

        public override void Load()
        {
            // Drops the previous ad and its handlers first, so a reload never leaves two ads
            // raising OnClosed for one zone.
            Destroy();
            _ad = new InterstitialAd(ZoneId);
            _ad.OnAdClosed += OnClosed;
            _ad.OnAdFailedToLoad += OnFailedToLoad;
            _ad.LoadAd(new AdRequest.Builder().Build());
        }

        protected override void ShowAd()
        {
            _ad.Show();
        }

        public override void Destroy()
        {
            if (_ad == null) return;
            _ad.OnAdClosed -= OnClosed;
            _ad.OnAdFailedToLoad -= OnFailedToLoad;
            _ad.Destroy();
            _ad = null;
        }

        private void OnClosed(object sender, EventArgs args)
        {
            // An interstitial has no reward event, so every close counts as watched.
            OnAdClosed(true);
        }

        private void OnFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.LogWarning("AdMob interstitial " + ZoneId + " failed to load: " + args.Message);
        }
    }
}
