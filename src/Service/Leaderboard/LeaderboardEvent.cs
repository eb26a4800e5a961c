/*
 * Single leaderboard event, DataReady, valued 0.
 */
namespace Assets.Scripts.Service.Leaderboard
{
    public enum LeaderboardEvent
    {
        DataReady
    }
}
