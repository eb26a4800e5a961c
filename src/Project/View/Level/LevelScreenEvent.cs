/*
 * Names level screen signals: effect sound, abort, next and previous.
 */
namespace Assets.Scripts.Project.View.Level
{
    public enum LevelScreenEvent
    {
        EffectSound,
        Abort,
        Next,
        Previous
    }
}
