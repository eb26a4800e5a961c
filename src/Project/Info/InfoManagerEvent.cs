/*
 * Holds the single info-display signal, ShowInfo, valued 0.
 */
namespace Assets.Scripts.Project.Info
{
    public enum InfoManagerEvent
    {
        ShowInfo
    }
}
