/*
 * Revive types: Coin is 0 and Ad is 1, in order.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum ReviveType
	{
        Coin,
        Ad
	}
}
