/*
 * Seven enemy suit types, Boss 0 through BigBoss 6, in order.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Enums
{
	public enum EnemySuitType
	{
		Boss,
		Captain1,
		Captain2,
		Soldier1,
		Soldier2,
		Soldier3,
		BigBoss
	}
}
