/*
 * Names boxing screen signals: effect sound, abort, punch and punch done.
 */
namespace Assets.Scripts.Project.View.Boxing
{
    public enum BoxingScreenEvent
    {
        EffectSound,
        Abort,
        Punch,
        PunchDone
    }
}
