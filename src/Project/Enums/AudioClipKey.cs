/*
 * String keys for looking up audio clips. A constant's name can differ from its value; for
 * example, `Explosion` holds "boom".
 */
namespace Assets.Scripts.Project.Enums
{
    public class AudioClipKey
    {
        public const string Button = "button";
        public const string Upgrade = "upgrade";
        public const string GiveItem = "giveItem";
        public const string Locked = "locked";
        public const string Explosion = "boom";
        public const string Chest = "chest";
        public const string MissionComplate = "missionComplete";
        public const string Damage = "damage";
    }
}
