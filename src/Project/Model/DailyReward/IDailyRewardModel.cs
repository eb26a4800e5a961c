/*
 * Declares the daily reward store, filled from a DailyRewardListVo. It looks rewards up by key and
 * by order, and gives a reward state flag, a settable reward time, and the spin price and
 * duration.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.DailyReward
{
    public interface IDailyRewardModel
    {
        void Load(DailyRewardListVo vo);
        List<DailyRewardVo> GetDailyRewards();
        DailyRewardVo GetDailyRewardByKey(string key);
        bool GetDailyRewardState();
        void SetDailyRewardTime(long time);
        int GetSpinPrice();
        int GetSpinDuration();
        int GetDailyRewardOrder(string key);
        void Reset();
    }
}
