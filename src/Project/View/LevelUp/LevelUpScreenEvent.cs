/*
 * Names the level-up screen signals Confirm and PlayMusic, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.LevelUp
{
    public enum LevelUpScreenEvent
    {
        Confirm,
        PlayMusic
    }
}
