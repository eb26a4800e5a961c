/*
 * Names level button signals: effect sound, update, click, infinite click and intro playback.
 */
namespace Assets.Scripts.Project.View.Level
{
    public enum LevelButtonEvent
    {
        EffectSound,
        Update,
        Click,
        InfineteClick,
        PlayIntro
    }
}
