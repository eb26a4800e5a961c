using System.Collections.Generic;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Ad.Vo;
using Assets.Scripts.Service.Tracking;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Ad
{
    /// <summary>
    /// Shows ads by zone through the adapters given to Init. Adapters report a closed ad with
    /// Close and CheckClosedThreadSafely from any thread; AdEvent.AdClosed (data: the zone) is
    /// dispatched on a later frame, after Show has returned. CurrentRewardAmount holds what the
    /// last ad earned, 0 when it was not watched.
    /// </summary>
    public class AdService : IAdService, IAdServiceInternal
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        private readonly List<AdEntry> _entries = new List<AdEntry>();
        private readonly Queue<string> _closedZones = new Queue<string>();
        private volatile bool _closedPending;
        private AdServiceData _data;

        public IEventDispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        public ITrackingService TrackingService
        {
            get { return trackingService; }
        }

        public int CurrentRewardAmount { get; set; }

        public bool DebugMode { get; set; }

        public GameObject RootObject { get; set; }

        public void Load(AdServiceData adServiceData)
        {
            _data = adServiceData;
        }

        public List<AdServiceVo> GetAdServiceList()
        {
            return _data == null ? null : _data.List;
        }

        /// <summary>
        /// Replaces the adapters of an earlier Init and starts loading every ad.
        /// </summary>
        public void Init(IList<AdEntry> list)
        {
            foreach (var entry in _entries)
            {
                entry.Adapter.Destroy();
            }

            _entries.Clear();

            if (RootObject == null)
            {
                RootObject = new GameObject("AdService");
                RootObject.transform.SetParent(contextView.transform);
                RootObject.AddComponent<AdServiceBehaviour>().Service = this;
            }

            foreach (var entry in list)
            {
                entry.Adapter.Init(this, entry.Zone);
                entry.Adapter.Load();
                _entries.Add(entry);
            }
        }

        /// <summary>
        /// Timer shows only once the adapter's Duration has passed since its last ad.
        /// </summary>
        public bool Show(string zone, AdShowType type)
        {
            foreach (var entry in _entries)
            {
                if (entry.Zone != zone) continue;

                CurrentRewardAmount = 0;
                if (entry.Adapter.Show(type == AdShowType.Timer))
                {
                    trackingService.Event("Ad", "Show", zone);
                    return true;
                }
            }

            return false;
        }

        public void Hide(string zone)
        {
            foreach (var entry in _entries)
            {
                if (entry.Zone == zone) entry.Adapter.Hide();
            }
        }

        /// <summary>
        /// Whole seconds of unscaled game time, so a paused game still counts.
        /// </summary>
        public int GetTime()
        {
            return (int) Time.unscaledTime;
        }

        public void Close(string zone)
        {
            lock (_closedZones)
            {
                _closedZones.Enqueue(zone);
            }
        }

        public void CheckClosedThreadSafely()
        {
            _closedPending = true;
        }

        /// <summary>
        /// Runs once a frame on the main thread.
        /// </summary>
        public void DispatchClosed()
        {
            if (!_closedPending) return;
            _closedPending = false;

            while (true)
            {
                string zone;
                lock (_closedZones)
                {
                    if (_closedZones.Count == 0) return;
                    zone = _closedZones.Dequeue();
                }

                trackingService.Event("Ad", "Closed", zone, CurrentRewardAmount.ToString());
                dispatcher.Dispatch(AdEvent.AdClosed, zone);
            }
        }
    }

    /// <summary>
    /// Brings closed-ad reports onto the frame loop.
    /// </summary>
    public class AdServiceBehaviour : MonoBehaviour
    {
        public AdService Service;

        private void Update()
        {
            Service.DispatchClosed();
        }
    }
}
