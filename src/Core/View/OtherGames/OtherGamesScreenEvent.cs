/*
 * Other games screen events: Back 0, Previous 1, Next 2, Click 3.
 */
namespace Assets.Scripts.Core.View.OtherGames
{
    public enum OtherGamesScreenEvent
    {
        Back,
        Previous,
        Next,
        Click
    }
}
