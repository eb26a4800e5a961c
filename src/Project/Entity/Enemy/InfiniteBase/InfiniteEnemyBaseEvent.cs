/*
 * Infinite enemy base events: Wake 0, End 1, Spawn 2; the trailing comma is legal C#.
 */
namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
	
public enum InfiniteEnemyBaseEvent
	{
		Wake,
		End,
		Spawn,
	}
}
