/*
 * Names the reward screen signals Confirm and PlayMusic, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.Reward
{
    public enum RewardScreenEvent
    {
        Confirm,
        PlayMusic
    }
}
