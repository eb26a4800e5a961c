/*
 * Names the outcomes of server replies, with paired success and failure cases for level start, top
 * list and profile, plus signals to open and close the loading panel.
 */
namespace Assets.Scripts.Project.Events
{
    public enum ServerResponseEvent
    {
        TrainSuccess,
        EquipItemSuccess,
        LevelStartSuccess,
        LevelStartFailed,
        ResultSuccessResponsed,
        LevelFailed,
        DailyRewardResponse,
        OpenLoadingPanel,
        CloseLoadingPanel,
        LinkFacebookSuccess,
        TopListSuccess,
        TopListFailed,
        ProfileSuccess,
        ProFileFailed,
    }
}
