/*
 * Bullet types: Enemy is 0 and Trooper is 1, by declaration order.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum BulletType
	{
		Enemy,
		Trooper
	}
}
