/*
 * Names map screen signals: back, abort, restart and settings.
 */
namespace Assets.Scripts.Project.View.Map
{
    public enum MapScreenEvent
    {
        Back,
        Abort,
        Restart,
        Setting
    }
}
