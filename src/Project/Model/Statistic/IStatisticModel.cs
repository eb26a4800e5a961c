/*
 * Declares an integer counter for each StatType, with recording with or without a value,
 * overwriting through SetStat, and reading.
 */
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Statistic
{
    public interface IStatisticModel
    {
        void RecordStat(StatType type, int value);
        void SetStat(StatType type, int value);
        void RecordStat(StatType type);
        int GetStat(StatType type);
    }
}
