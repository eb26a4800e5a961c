/*
 * Names the pause screen's choices: resume, quit the game or try again.
 */
namespace Assets.Scripts.Project.View.Pause
{
    public enum PauseScreenEvent
    {
        Resume,
        QuitGame,
        TryAgain
    }
}
