/*
 * Declares what an ad adapter gets back through IAdAdapter.Init: a dispatcher, the tracking
 * service, a thread-safe closed check, close by zone, a time source, a debug flag and a root
 * GameObject. CurrentRewardAmount is write-only here but read-only on IAdService.
 */
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Service.Tracking;

namespace Assets.Scripts.Service.Ad.Interfaces
{
    public interface IAdServiceInternal
    {
        IEventDispatcher Dispatcher { get; }
        ITrackingService TrackingService { get; }
        void CheckClosedThreadSafely();
        void Close(string zone);
        int GetTime();
        int CurrentRewardAmount { set; }
        bool DebugMode { get; }
        GameObject RootObject { get; set; }
    }
}
