/*
 * Serializable per-user data: last session time and the count of successive sessions.
 */
using System;

namespace Assets.Scripts.Service.DailyReward
{
    [Serializable]
    public class RewardUserData
    {
        public int LastSessionTime { get; set; }
        public int SuccessiveSessionCount { get; set; }
    }
}
