/*
 * Names the gameplay drag kinds: Empty, valued 0, then Bazooka, Grenade and Missile.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum GameplayDragType
    {
        Empty,
        Bazooka,
        Grenade,
        Missile
    }
}
