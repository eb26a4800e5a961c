/*
 * Builds the list of ad adapters from the ad configuration held by the ad service, and hands it
 * back to the same service to initialise. Execute walks each AdServiceVo and picks a factory
 * method by its type. The factory copies the fields that adapter needs into a concrete adapter,
 * wrapped in an AdEntry with the vo's Zone. adService.Init is then called once with the whole
 * list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Adapters;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Ad.Vo;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class InitAdServiceCommand : EventCommand
    {
        [Inject] public IAdService adService { get; set; }
        
        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            var adList = new List<AdEntry>();
            // A null list only logs a warning and returns, so Init is not called at all. An empty
            // list still reaches Init, with no entries.
            var adServiceList = adService.GetAdServiceList();
            if (adServiceList == null)
            {
                Debug.LogWarning("adServiceList is null!!!!");   
                return;
            }
            foreach (var listItem in adServiceList)
            {
                // Entries keep the order of the configuration list.
                adList.Add(CreateAdServeListByType(listItem));
            }

            adService.Init(adList);
        }

        private AdEntry CreateAdServeListByType(AdServiceVo adServiceVo)
        {
            switch (adServiceVo.AdServiceType)
            {
                case AdServiceType.UnityRewarded:
                    return OnUnityRewarded(adServiceVo);
                case AdServiceType.AdMobRewarded:
                    return OnAdMobRewarded(adServiceVo);
                case AdServiceType.MelsalinRewarded:
                    return OnMelsalinRewarded(adServiceVo);
                case AdServiceType.AdMobInterstitial:
                    return OnAdMobInterstitial(adServiceVo);
                case AdServiceType.MelsalinInterstitial:
                    return OnMelsalinInterstitial(adServiceVo);
                default:
                    // An unknown type throws. Execute does not catch it, so Init is skipped for
                    // the whole list, not just for that entry.
                    throw new ArgumentOutOfRangeException("adServiceVo", adServiceVo.AdServiceType, null);
            }
        }

        /// <summary>
        /// The AdMob interstitial takes its zone id from AndroidZoneId, and copies reward and
        /// duration from the vo.
        /// </summary>
        public AdEntry OnAdMobInterstitial(AdServiceVo adServiceVo)
        {
            return new AdEntry
            {
                Adapter = new AdMobInterstitial
                {
                    RewardAmount = adServiceVo.RewardAmount,
                    ZoneId = adServiceVo.AndroidZoneId,
                    Duration = adServiceVo.Duration
                },
                Zone = adServiceVo.Zone
            };
        }

        /// <summary>
        /// This interstitial always gets a reward of 0, whatever RewardAmount the vo holds. The
        /// rewarded variant below copies RewardAmount instead.
        /// </summary>
        public AdEntry OnMelsalinInterstitial(AdServiceVo adServiceVo)
        {
            return new AdEntry
            {
                Adapter = new MelsalinInterstitial
                {
                    Duration = adServiceVo.Duration,
                    RewardAmount = 0,
                    SkipButtonDuration = adServiceVo.SkipButtonDuration,
                    ImpressionLink = adServiceVo.ImpressionLink,
                    ClickLink = adServiceVo.ClickLink,
                    VideoId = adServiceVo.VideoId
                },
                Zone = adServiceVo.Zone
            };
        }

        /// <summary>
        /// Same fields as the interstitial variant, except that RewardAmount comes from the vo.
        /// </summary>
        public AdEntry OnMelsalinRewarded(AdServiceVo adServiceVo)
        {
            return new AdEntry
            {
                Adapter = new MelsalinRewarded
                {
                    Duration = adServiceVo.Duration,
                    RewardAmount = adServiceVo.RewardAmount,
                    SkipButtonDuration = adServiceVo.SkipButtonDuration,
                    ImpressionLink = adServiceVo.ImpressionLink,
                    ClickLink = adServiceVo.ClickLink,
                    VideoId = adServiceVo.VideoId
                },
                Zone = adServiceVo.Zone
            };
        }

        /// <summary>
        /// Like the AdMob interstitial, the zone id comes from AndroidZoneId.
        /// </summary>
        public AdEntry OnAdMobRewarded(AdServiceVo adServiceVo)
        {
            return new AdEntry
            {
                Adapter = new AdMobRewarded
                {
                    Duration = adServiceVo.Duration,
                    RewardAmount = adServiceVo.RewardAmount,
                    ZoneId = adServiceVo.AndroidZoneId
                },
                Zone = adServiceVo.Zone
            };
        }

        /// <summary>
        /// The Unity rewarded adapter needs both a game id, read from AndroidGameId, and a zone id,
        /// read from ZoneId rather than the AndroidZoneId used by the AdMob adapters.
        /// </summary>
        public AdEntry OnUnityRewarded(AdServiceVo adServiceVo)
        {
            return new AdEntry
            {
                Adapter = new UnityRewarded
                {
                    Duration = adServiceVo.Duration,
                    RewardAmount = adServiceVo.RewardAmount,
                    GameId = adServiceVo.AndroidGameId,
                    ZoneId = adServiceVo.ZoneId
                },
                Zone = adServiceVo.Zone
            };
        }
    }
}
