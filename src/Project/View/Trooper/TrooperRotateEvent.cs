/*
 * Names trooper rotation signals: show, disable, reset rotation and rotate active.
 */
namespace Assets.Scripts.Project.View.Trooper
{
    public enum TrooperRotateEvent
    {
        ShowTrooper,
        DisableTrooper,
        ResetTrooperRotation,
        RotateActive,
    }
}
