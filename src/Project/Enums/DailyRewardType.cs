/*
 * Daily reward kinds: Currency is 0 and Item is 1.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum DailyRewardType
    {
        Currency,
        Item
    }
}
