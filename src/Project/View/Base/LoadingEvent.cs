/*
 * Holds the single loading signal, Report, valued 0.
 */
namespace Assets.Scripts.Project.View.Base
{
    public enum LoadingEvent
    {
        Report
    }
}
