/*
 * Holds the team trooper signal OnChangeTrooper, valued 0.
 */
namespace Assets.Scripts.Project.View.Team
{
    public enum TeamTrooperEvent
    {
        OnChangeTrooper,
    }
}
