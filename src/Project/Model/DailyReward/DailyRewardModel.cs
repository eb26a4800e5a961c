/*
 * Keeps daily reward entries keyed by meta key, together with a spin price and a spin duration,
 * and answers whether the player may claim again. GetDailyRewards shuffles the entries and writes
 * each entry's new position into its ListOrder. GetDailyRewardOrder later reads that value, so
 * order queries reflect the latest shuffle. Claim eligibility compares the current time with the
 * time stored in the player's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.DailyReward
{
    public class DailyRewardModel : IDailyRewardModel
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        private Dictionary<string, DailyRewardVo> _dailyRewards;
        
        private int _spinPrice;
        private int _spinDuration;

        public DailyRewardModel()
        {
        }


        /// <summary>
        /// key is meta-key for DailyRewardVo
        /// </summary>
        public void Load(DailyRewardListVo reward)
        {
            _dailyRewards = new Dictionary<string, DailyRewardVo>();
            foreach (var item in reward.GroupList)
            {
                // A repeated MetaKey makes Dictionary.Add throw ArgumentException.
                _dailyRewards.Add(item.MetaKey, item);
            }

            _spinPrice = reward.Price;
            _spinDuration = reward.Duration;
        }

        public DailyRewardVo GetDailyRewardByKey(string key)
        {
            return _dailyRewards[key];
        }

        public List<DailyRewardVo> GetDailyRewards()
        {
            List<DailyRewardVo> list = _dailyRewards.Values.ToList();
            Shuffle(list);
            return list;
        }
        
        /// <summary>
        /// A Fisher-Yates shuffle from the back: each pass swaps a random slot in [0, n) into
        /// position n - 1 and records that index as the entry's ListOrder. The list holds the same
        /// objects as the dictionary, so the order is stored on the entries themselves. Example:
        /// with 3 entries, positions 2 and then 1 are settled, and the leftover entry gets 0 after
        /// the loop.
        /// </summary>
        void Shuffle(IList<DailyRewardVo> list)
        {
            var n = list.Count;
            var rd = new System.Random();
            
            while (n > 1)
            {   
                var k = (rd.Next(0, n) % n);
                n--;
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
                
                _dailyRewards[list[n].MetaKey].ListOrder = n;
            }

            // The loop never writes index 0, including when there is a single entry.
            if (list.Count > 0)
            {
                _dailyRewards[list[0].MetaKey].ListOrder = 0;
            }
        }

        public int GetDailyRewardOrder(string key)
        {
            return _dailyRewards[key].ListOrder;
        }

        /// <summary>
        /// The saved value and nowDt are milliseconds since the Unix epoch in UTC, and the spin
        /// duration is multiplied by 1000 to match. Example: a duration of 60 allows a claim once
        /// more than 60000 ms have passed since the saved time. Without settings the reward is
        /// unavailable.
        /// </summary>
        public bool GetDailyRewardState()
        {
            if (playerModel.Settings == null)
            {
                return false;
            }
            long savedDt = playerModel.Settings.DailyRewardTime;
            DateTime origin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            long nowDt = (long)(DateTime.UtcNow - origin).TotalMilliseconds;
            if (nowDt - savedDt > GetSpinDuration() * 1000)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expects milliseconds since the Unix epoch, the unit GetDailyRewardState compares
        /// against.
        /// </summary>
        public void SetDailyRewardTime(long time)
        {
            playerModel.Settings.DailyRewardTime = time;
        }


        public int GetSpinPrice()
        {
            return _spinPrice;
        }

        public int GetSpinDuration()
        {
            return _spinDuration;
        }

        /// <summary>
        /// Clears the rewards but keeps the price and the duration.
        /// </summary>
        public void Reset()
        {
            if (_dailyRewards != null)
            {
                _dailyRewards.Clear();
            }
        }
    }
}
