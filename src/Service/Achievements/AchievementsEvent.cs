/*
 * Names the achievement signals DataReady and Unlocked, valued 0 and 1.
 */
namespace Assets.Scripts.Service.Achievements
{
    public enum AchievementsEvent
    {
        DataReady,
        Unlocked
    }
}
