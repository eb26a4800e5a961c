/*
 * Seven enemy types, Soldier 0 through RpgGuy 6, in declaration order.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Enums
{
	public enum EnemyType
	{
		Soldier,
		Sniper,
		Boss,
		Bomber,
		Tower,
		MachineGunner,
		RpgGuy
	}
}
