/*
 * Defines three screen event values, Previous, Next and Close, numbered 0 to 2 by default.
 */
namespace Project.View.TopScore
{
    public enum TopScoreScreenEvent
    {
        Previous,
        Next,
        Close,
    }
}
