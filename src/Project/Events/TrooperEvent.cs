/*
 * Names what happens to troopers and teams in gameplay: movement, firing and grenades, damage,
 * deaths of troopers, enemies and civilians, and creating, changing and disbanding teams.
 */
namespace Assets.Scripts.Project.Events
{
    public enum TrooperEvent
    {
        Update,
        TeamCreated,
        ThrowGrenade,
        Move,
        Fire,
        NewTrooperAdded,
        Killed,
        EnemyDied,
        CreateTeam,
        CivilDied,
        ChangeTrooper,
        DisbandTrooper,
        Damaged,
        Stop,
        ChangeTrooperVo,
        LayDown,
        JoystickFireStart,
        PreCivilDead,
        SpeedUp,
        Invincible,
    }
}
