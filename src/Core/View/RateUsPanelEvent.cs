/*
 * Rate us panel events: Rate is 0 and Cancel is 1.
 */
namespace Assets.Scripts.Core.View
{
    public enum RateUsPanelEvent
    {
        Rate,
        Cancel
    }
}
