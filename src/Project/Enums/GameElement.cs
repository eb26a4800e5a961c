/*
 * String names of screens and panels. Most constants equal their own names, but `HudScreenJk`
 * holds "HudScreenJK" and `ChatScreen` holds "ChatPanel", so lookups must use the value.
 */
namespace Assets.Scripts.Project.Enums
{
    public class GameElement
    {
        public const string LobbyScreen       = "LobbyScreen";
        public const string TrooperScreen     = "TrooperScreen";
        public const string BulletShopScreen  = "BulletShopScreen";
        public const string CoinShopScreen    = "CoinShopScreen";
        public const string MedalShopScreen   = "MedalShopScreen";
        public const string LevelScreen       = "LevelScreen";
        public const string TeamScreen        = "TeamScreen";
        public const string HudScreen         = "HudScreen";
        /// <summary>
        /// The value ends in upper-case "JK", unlike the constant's name.
        /// </summary>
        public const string HudScreenJk       = "HudScreenJK";
        public const string InfiniteFinishScreen = "InfiniteFinishScreen";
        public const string PauseScreen       = "PauseScreen";
        public const string SuccessScreen     = "SuccessScreen";
        public const string FailScreen        = "FailScreen";
        public const string BoxingScreen      = "BoxingScreen";
        public const string LevelUpScreen     = "LevelUpScreen";
        /// <summary>
        /// This is the only entry whose value names a panel rather than a screen.
        /// </summary>
        public const string ChatScreen        = "ChatPanel";
        public const string ProfileScreen     = "ProfileScreen";
    }
}
