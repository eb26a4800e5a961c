/*
 * Time spans numbered 1 to 3, from Daily through AllTime; 0 names none.
 */
namespace GooglePlayGames.BasicApi {
    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly,
        AllTime
    }
}
