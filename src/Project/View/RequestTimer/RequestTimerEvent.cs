/*
 * Holds the request timer's single signal, End, valued 0.
 */
namespace Assets.Scripts.Project.View.RequestTimer
{
    public enum RequestTimerEvent
    {
        End,
    }
}
