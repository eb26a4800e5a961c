/*
 * Five project config keys, RewardedInterval 0 through BannerAdUnitId 4, in order.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum ConfigKey
    {
        RewardedInterval,
        RewardedAdUnitId,
        InterstitailAdUnitId,
        InterstitailEveryRequest,
        BannerAdUnitId
    }
}
