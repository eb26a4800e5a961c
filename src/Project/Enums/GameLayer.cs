/*
 * Layer names meant for `LayerMask.NameToLayer`. Each must match a layer defined in the Unity
 * project, since `NameToLayer` returns -1 for an unknown name.
 */
namespace Assets.Scripts.Project.Enums
{
    public class GameLayer
    {
        public const string UI            = "UI";
        public const string Ground        = "Ground";
        public const string Enemy         = "Enemy";
        public const string EnemyCollider = "EnemyCollider";
        public const string Trooper       = "Trooper";
        public const string TrooperSensor = "TrooperSensor";
        public const string Bullet        = "Bullet";
        public const string CameraPlane   = "CameraPlane";
        public const string Destructible  = "Destructible";
    }
}
