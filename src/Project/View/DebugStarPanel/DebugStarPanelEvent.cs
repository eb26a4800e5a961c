/*
 * Names the debug star panel's choices of one, two or three stars, or cancel.
 */
namespace Assets.Scripts.Project.View.DebugStarPanel
{
    public enum DebugStarPanelEvent
    {
        OneStar,
        TwoStar,
        ThreeStar,
        Cancel
    }
}
