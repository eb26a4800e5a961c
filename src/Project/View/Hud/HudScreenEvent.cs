/*
 * Names HUD screen signals: pause, timeout, map, skip, CinameticCompleted and skill.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum HudScreenEvent
    {
        Pause,
        TimeOut,
        Map,
        Skip,
        CinameticCompleted,
        Skill
    }
}
