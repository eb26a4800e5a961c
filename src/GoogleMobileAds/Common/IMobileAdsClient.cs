namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Initialize takes the application ID string and has no completion callback.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initializes GoogleAds for the application with the given application ID.
        void Initialize(string appId);
    }
}
