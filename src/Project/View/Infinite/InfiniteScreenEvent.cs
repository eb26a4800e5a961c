/*
 * Names the infinite screen signals Confirm and PlayMusic, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.Infinite
{
    public enum InfiniteScreenEvent
    {
        Confirm,
        PlayMusic
    }
}
