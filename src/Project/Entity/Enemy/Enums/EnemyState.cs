/*
 * Enemy states: Aware 0, Unaware 1, Attacking 2; Aware is the default value.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Enums
{
	public enum EnemyState
	{
		Aware,
		Unaware,
		Attacking
	}
}
