using System;
using Assets.Scripts.Service.Ad.Interfaces;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// What every adapter shares: the zone, the wait of Duration seconds between two ads, the
    /// count of ads shown, and the report of a closed ad to the service.
    /// </summary>
    public abstract class AdAdapter : IAdAdapter
    {
        protected IAdServiceInternal AdService;
        protected string Zone;
        private int _lastShowTime;

        public int Duration { get; set; }
        public int Count { get; set; }
        public int RewardAmount { get; set; }
        public string ZoneId { get; set; }

        public abstract bool IsLoaded { get; }
        public abstract void Load();
        protected abstract void ShowAd();

        /// <summary>
        /// The wait for the first ad starts at Init.
        /// </summary>
        public virtual void Init(IAdServiceInternal adservice, string zone)
        {
            AdService = adservice;
            Zone = zone;
            _lastShowTime = adservice.GetTime();
        }

        public int RemainingTime
        {
            get { return Math.Max(0, Duration - (AdService.GetTime() - _lastShowTime)); }
        }

        public bool IsTimeUp
        {
            get { return RemainingTime == 0; }
        }

        /// <summary>
        /// With time set, an ad shows only when IsTimeUp. An ad not loaded yet is asked for
        /// and this call shows nothing.
        /// </summary>
        public bool Show(bool time)
        {
            if (time && !IsTimeUp) return false;
            if (!IsLoaded)
            {
                Load();
                return false;
            }

            _lastShowTime = AdService.GetTime();
            Count++;
            ShowAd();
            return true;
        }

        public virtual void Hide()
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// A watched ad earns RewardAmount. The next ad is loaded at once. Safe off the main
        /// thread.
        /// </summary>
        protected void OnAdClosed(bool watched)
        {
            AdService.CurrentRewardAmount = watched ? RewardAmount : 0;
            AdService.Close(Zone);
            AdService.CheckClosedThreadSafely();
            Load();
        }
    }
}
