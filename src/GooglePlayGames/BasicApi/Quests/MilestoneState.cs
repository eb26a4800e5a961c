/*
 * Milestone progress numbered 1 to 4, from NotStarted through Claimed; 0 names none.
 */
namespace GooglePlayGames.BasicApi.Quests {
    public enum MilestoneState {
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4
    }
}
