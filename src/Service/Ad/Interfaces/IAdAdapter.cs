/*
 * Declares one ad provider slot tied to a zone. Init links it to IAdServiceInternal and a zone
 * string, then Load, Show and Hide drive it, and it exposes loaded and time-up flags, duration,
 * remaining time, count, reward amount and Destroy.
 */
using UnityEngine;
using Assets.Scripts.Service.Tracking;


namespace Assets.Scripts.Service.Ad.Interfaces
{
    public interface IAdAdapter
    {
        void Init(IAdServiceInternal adservice, string zone);
        void Load();
        bool Show(bool time);
        void Hide();
        bool IsLoaded { get; }
        bool IsTimeUp { get; }
        int Duration { get; set; }
        int RemainingTime { get; }
        int Count { get; set; }
        int RewardAmount { get; set; }
        string ZoneId { get; set; }
        void Destroy();
    }
}
