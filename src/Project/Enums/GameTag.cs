/*
 * Tag strings for GameObjects. `Player` and `Untagged` are Unity's built-in tags. Every other
 * value must exist in the project's tag list for a tag assignment or comparison to find it.
 */
namespace Assets.Scripts.Project.Enums
{
    public class GameTag
    {
        // Default
        public const string Player          = "Player";
        public const string Trooper         = "Trooper";
        /// <summary>
        /// `Enemy` holds "EnemyTrooper", not "Enemy", so comparisons must use this constant rather
        /// than the literal word.
        /// </summary>
        public const string Enemy           = "EnemyTrooper";
        public const string TargetPoint     = "TargetPoint";
        public const string EnemyBullet     = "EnemyBullet";
        public const string TrooperBullet   = "TrooperBullet";
        public const string Missile         = "Missile";
        /// <summary>
        /// `Untagged` is the tag Unity gives any object with no tag assigned.
        /// </summary>
        public const string Untagged        = "Untagged";
        public const string UiSlot          = "UiSlot";
        public const string UiSlotSelected  = "UiSlotSelected";
        public const string Ground          = "Ground";
        public const string Grenade         = "Grenade";
        public const string Slot            = "Slot";
        public const string Rock            = "Rock";
        public const string Tree            = "Tree";
        public const string House           = "House";
        public const string Other           = "Other";
        public const string Foliage         = "Foliage";
        public const string Collectible     = "Collectible";
        public const string Destroyable     = "Destroyable";
        public const string Mine            = "Mine";
        public const string Civil           = "Civil";
        public const string Animal          = "Animal";
        public const string FuelTank        = "FuelTank";
        public const string Truck           = "Truck";
        public const string Mast            = "Mast";


        /// <summary>
        /// A second group of tags. It is separated from the first group only by blank lines, and
        /// the split has no effect in code.
        /// </summary>
        public const string MissionTable             = "MissionTable";
        public const string MissionTrooper           = "MissionTrooper";
        public const string Boxing                   = "Boxing";
        public const string EnemyBase                = "EnemyBase";
        public const string Hostage                  = "Hostage";
        public const string TopList                  = "TopList";
    }
}
