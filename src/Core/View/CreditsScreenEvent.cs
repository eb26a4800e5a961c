/*
 * Credits screen events: Skip is 0 and OtherGames is 1.
 */
namespace Assets.Scripts.Core.View
{
    public enum CreditsScreenEvent
    {
        Skip,
        OtherGames
    }
}
