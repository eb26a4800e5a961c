namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// Unity Ads rewarded video for GameId and placement ZoneId. The Unity Ads SDK is not part
    /// of this build, so this adapter is a plain stand-in for it: the ad is ready once loaded,
    /// plays at once and counts as watched.
    /// </summary>
    public class UnityRewarded : AdAdapter
    {
        private bool _loaded;

        public string GameId { get; set; }

        public override bool IsLoaded
        {
            get { return _loaded; }
        }

        public override void Load()
        {
            _loaded = !string.IsNullOrEmpty(GameId);
        }

        protected override void ShowAd()
        {
            _loaded = false;
            OnAdClosed(true);
        }
    }
}
