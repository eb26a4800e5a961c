/*
 * Names the lobby signals Clicked and FocusCamera, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LobbyEvent
    {
        Clicked,
        FocusCamera,
    }
}
