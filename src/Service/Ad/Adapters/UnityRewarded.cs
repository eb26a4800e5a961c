using UnityEngine.Advertisements;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// Unity Ads rewarded video for GameId and placement ZoneId. The ad counts as watched when it
    /// finishes.
    /// </summary>
    public class UnityRewarded : AdAdapter
    {
        public string GameId { get; set; }

        public override bool IsLoaded
        {
            get { return Advertisement.IsReady(ZoneId); }
        }

        public override void Load()
        {
            if (!Advertisement.isInitialized) Advertisement.Initialize(GameId);
        }

        protected override void ShowAd()
        {
            Advertisement.Show(ZoneId, new ShowOptions {resultCallback = result => OnAdClosed(result == ShowResult.Finished)});
        }
    }
}
