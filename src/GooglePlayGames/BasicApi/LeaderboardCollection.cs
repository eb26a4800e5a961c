/*
 * Leaderboard collections numbered from 1: Public is 1 and Social is 2, so the default 0 names
 * neither.
 */
namespace GooglePlayGames.BasicApi {
    public enum LeaderboardCollection {
        Public = 1,
        Social
    }
}
