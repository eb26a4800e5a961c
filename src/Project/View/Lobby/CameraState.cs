/*
 * Lists lobby camera states: movable, moving, blocked, looking at the map or a mission, and
 * boxing.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum CameraState
    {
        Movable,
        Moving,
        Blocked,
        LookingMap,
        LookingMission,
        Boxing,
    }
}
