/*
 * Serializable daily reward made of a type name and an amount.
 */
using System;

namespace Assets.Scripts.Service.DailyReward
{
    [Serializable]
    public class DailyRewardVo
    {
        public string Type { get; set; }
        public int Amount { get; set; }
    }
}
