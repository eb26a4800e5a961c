/*
 * Names the fail screen's choices: quit the game or try again.
 */
namespace Assets.Scripts.Project.View.Fail
{
    public enum FailScreenEvent
    {
        QuitGame,
        TryAgain
    }
}
