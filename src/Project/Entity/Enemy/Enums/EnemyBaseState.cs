/*
 * Enemy base states Ready 0, Spawning 1, InCooldown 2, Pause 3; Ready is the default.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Enums
{
	
public enum EnemyBaseState
	{
		Ready,
		Spawning,
		InCooldown,
		Pause
	}
}
