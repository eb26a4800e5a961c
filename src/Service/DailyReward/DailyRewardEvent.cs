/*
 * Daily reward events: Disabled is 0 and DataUpdated is 1.
 */
namespace Assets.Scripts.Service.DailyReward
{
    public enum DailyRewardEvent
    {
        Disabled,
        DataUpdated
    }
}
