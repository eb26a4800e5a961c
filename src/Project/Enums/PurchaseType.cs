/*
 * Purchase types: Bullet 0, Coin 1, Medal 2, Iapp 3.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum PurchaseType
	{
        Bullet,
		Coin,
		Medal,
		Iapp
	}
}
