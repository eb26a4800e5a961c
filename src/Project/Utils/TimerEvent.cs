/*
 * Names the timer signals End, valued 0, and Tick, valued 1.
 */
namespace Assets.Scripts.Project.Utils
{
    public enum TimerEvent
    {
        End,
        Tick,
    }
}
