/*
 * Outcomes of accepting a quest, valued 0 to 6. Success is 0, every failure is nonzero, and the
 * last two are specific to quests.
 */
namespace GooglePlayGames.BasicApi.Quests {
    public enum QuestAcceptStatus {
        Success = 0,
        BadInput = 1,
        InternalError = 2,
        NotAuthorized = 3,
        Timeout = 4,
        QuestNoLongerAvailable = 5,
        QuestNotStarted = 6
    }
}
