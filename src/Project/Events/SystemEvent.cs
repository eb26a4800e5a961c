/*
 * Names app-wide signals for startup, version and user checks, lobby and mission navigation,
 * server errors, user reset, error reports and quitting.
 */
namespace Assets.Scripts.Project.Events
{
    public enum SystemEvent
    {
        Quit,
        CheckVersion,
        RateUsRequest,
        LevelCameraReady,
        UserChecked,
        InitGame,
        OpenLobby,
        OpenMissionScreen,
        ServerError,
        StartGame,
        ResetUser,
        ReportError,
        SendMail,
        ServerChanged,
    }
}
