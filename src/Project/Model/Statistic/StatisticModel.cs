/*
 * Keeps player statistics in the player model's Stats.Map, keyed by the StatType name as a string,
 * with methods to add to, overwrite, increment and read a stat.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Project.Model.Statistic
{
    public class StatisticModel : IStatisticModel
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        public void RecordStat(StatType type, int value)
        {
            // Adds to the running total. Example: RecordStat(type, 5) followed by RecordStat(type)
            // leaves 6.
            if ( playerModel.Stats.Map.ContainsKey(type.ToString()))
                playerModel.Stats.Map[type.ToString()] += value;
            else
                playerModel.Stats.Map.Add(type.ToString(), value);
        }

        public void SetStat(StatType type, int value)
        {
            // Replaces any earlier total instead of adding to it.
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
                playerModel.Stats.Map[type.ToString()] = value;
            else
                playerModel.Stats.Map.Add(type.ToString(), value);
        }

        public void RecordStat(StatType type)
        {
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
                playerModel.Stats.Map[type.ToString()]++;
            else
                playerModel.Stats.Map.Add(type.ToString(), 1);
        }

        public int GetStat(StatType type)
        {
            // A stat that was never recorded reads as 0.
            return playerModel.Stats.Map.ContainsKey(type.ToString()) ? playerModel.Stats.Map[type.ToString()] : 0;
        }
    }
}
