using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Results come only through the two events; LoadAd itself returns nothing.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when an ad failed to load.
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad that uses a custom native template is loaded.
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Requests an ad for the given request.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
