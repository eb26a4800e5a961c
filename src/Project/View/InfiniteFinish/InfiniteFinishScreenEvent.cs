/*
 * Defines two screen event values, Confirm and TryAgain, implicitly numbered 0 and 1.
 */
namespace Project.View.InfiniteFinish
{
    public enum InfiniteFinishScreenEvent
    {
        Confirm,
        TryAgain,
    }
}
