/*
 * Names gameplay drag signals: throwing a grenade, bazooka or missile, stopping or moving a
 * trooper, and opening the map.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum GameplayDragEvent
    {
        ThrowGrenade,
        ThrowBazooka,
        ThrowMissile,
        TrooperStopping,
        TrooperMoveActive,
        OpenMap
    }
}
