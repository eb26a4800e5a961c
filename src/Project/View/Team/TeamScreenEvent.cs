/*
 * Names team screen actions: start mission, change, info, back to map, disband and trooper
 * selection.
 */
namespace Assets.Scripts.Project.View.Team
{
    public enum TeamScreenEvent
    {
        StartMission,
        Change,
        Info,
        GoBackMap,
        Disband,
        SellectTrooper,
    }
}
