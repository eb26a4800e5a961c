using System.Collections.Generic;


namespace GoogleMobileAds.Common
{
    // Declares custom native template ad client interface.
    public interface ICustomNativeTemplateClient
    {
        // Get the template id for the custom native template ad.
        string GetTemplateId();

        // Returns the byte array representation for an image asset.
        byte[] GetImageByteArray(string key);

        // Get all the available asset names in the ad.
        List<string> GetAvailableAssetNames();

        // Returns the string asset for the specified asset key.
        string GetText(string key);

        // Performs a click action on the underlying ad view.
        void PerformClick(string assetName);

        // Records an impression with the SDK using the underlying ad view.
        void RecordImpression();
    }
}
