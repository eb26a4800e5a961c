/*
 * Player settings contract: float Music and Effects levels, short Quality, Language, two flags, a
 * user id, and a long DailyRewardTime.
 */
namespace Assets.Scripts.Core.Model.Vo
{
    public interface ISettingsVo
    {
        float Music { get; set; }
        float Effects { get; set; }
        bool ConnectedFb { get; set; }
        short Quality { get; set; }
        string Language { get; set; }
        bool RemoveAds { get; set; }
        int UserId { get; set; }
        long DailyRewardTime { get; set; }
    }
}
