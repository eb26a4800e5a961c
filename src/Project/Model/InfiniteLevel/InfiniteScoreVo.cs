/*
 * A serializable holder of four point values, which ConfigModel.GetInfiniteScoreData fills from
 * its config.
 */
using System;

namespace Assets.Scripts.Project.Model.InfiniteLevel
{
    [Serializable]
    public class InfiniteScoreVo
    {
        public int KillPoint;
        public int DeathCivilPoint;
        public int DeathTruckPoint;
        public int ComboPoint;
    }
}
