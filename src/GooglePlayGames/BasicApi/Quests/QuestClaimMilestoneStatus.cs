/*
 * Outcomes of claiming a milestone, valued 0 to 6. Success is 0, codes 1 to 4 match
 * QuestAcceptStatus, and 5 and 6 are specific to milestones.
 */
namespace GooglePlayGames.BasicApi.Quests {
    public enum QuestClaimMilestoneStatus {
        Success = 0,
        BadInput = 1,
        InternalError = 2,
        NotAuthorized = 3,
        Timeout = 4,
        MilestoneAlreadyClaimed = 5,
        MilestoneClaimFailed = 6
    }
}
