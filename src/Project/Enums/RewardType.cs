/*
 * Reward types: Currency 0 and Item 1, in the same order as DailyRewardType.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum RewardType
	{
		Currency,
		Item
	}
}
