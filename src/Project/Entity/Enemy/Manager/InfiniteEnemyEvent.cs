/*
 * Infinite enemy events: ComboEnd is 0 and LevelUp is 1.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
	public enum InfiniteEnemyEvent
	{
		ComboEnd,
		LevelUp
	}
}
