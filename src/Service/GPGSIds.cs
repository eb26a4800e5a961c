/*
 * Holds one string constant; because it is a const, its value is copied into each caller at
 * compile time.
 */
namespace Assets.Scripts.Service
{
    public static class GPGSIds
    {
        public const string leaderboard_asd = "LEADERBOARD_ID_PLACEHOLDER";
    }
}
