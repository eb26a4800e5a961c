/*
 * Declares the public ad entry point: Init from a list of AdEntry, Load from AdServiceData, Show
 * by zone and AdShowType returning a bool, Hide by zone, and a read-only current reward amount.
 */
using Assets.Scripts.Service.Ad.Enums;
using System.Collections.Generic;
using Assets.Scripts.Service.Ad.Vo;
namespace Assets.Scripts.Service.Ad.Interfaces
{
    public interface IAdService
    {
        int CurrentRewardAmount { get; }
        void Init(IList<AdEntry> list);
        bool Show(string zone, AdShowType type);
        void Hide(string zone);
        void Load(AdServiceData adServiceData);
        List<AdServiceVo> GetAdServiceList();

    }
}
