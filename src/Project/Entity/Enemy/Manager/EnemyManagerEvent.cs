/*
 * Internal enemy manager event enum, visible only within its assembly; ComboEnd is 0.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
	internal enum EnemyManagerEvent
	{
		ComboEnd
	}
}
