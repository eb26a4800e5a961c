/*
 * Names HUD character signals: selection, revive, update and last dead.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum HudCharEvent
    {
        CharSelected,
        Revive,
        Update,
        LastDead
    }
}
