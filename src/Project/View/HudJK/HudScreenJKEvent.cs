/*
 * Names HudJK signals: pause, timeout, map, skip, grenade throw start and end, and joystick fire
 * start.
 */
namespace Assets.Scripts.Project.View.HudJK
{
    public enum HudScreenJKEvent
    {
        Pause,
        TimeOut,
        Map,
        Skip,
        ThrowGranadeStart,
        ThrowGranadeEnd,
        JoystickFireStart
    }
}
