/*
 * Names lobby camera signals: clicks on a trooper or its info, clearing the top bar, the map,
 * mission, boxing and top list screens, and closing team selection.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LobbyCameraEvent
    {
        ClickedTrooper,
        ClickedTrooperInfo,
        ClearTopBar,
        MapScreen,
        MissionScreen,
        CloseSelectTeamScreenElements,
        BoxingScreen,
        TopList,
    }
}
