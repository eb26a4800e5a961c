/*
 * Names input signals for fire, move, grenade, deactivation, health display, trooper circle, hack
 * and lay-down.
 */
namespace Assets.Scripts.Project.Manager
{
    public enum InputManagerEvent
    {
        Fire,
        Move,
        Grenade,
        Deactivate,
        ShowHealts,
        ShowTrooperCircle,
        Hack,
        LayDown,
    }
}
