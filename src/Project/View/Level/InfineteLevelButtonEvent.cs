/*
 * Names infinite level button signals: effect sound, update and click.
 */
namespace Assets.Scripts.Project.View.Level
{
    public enum InfineteLevelButtonEvent
    {
        EffectSound,
        Update,
        Click
    }
}
