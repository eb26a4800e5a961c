/*
 * Fifteen quest types, Collect 0 through Repair 14, in declaration order.
 */
namespace Assets.Scripts.Project.Enums
{
	
public enum QuestType
	{
		Collect,
		Destroy,
		KillAll,
		Kill,
		Learning,
		GoTo,
		Rescue,
		Defend,
		Survive,
		ThrowBomb,
		Shoot,
		Move,
		Clear,
        CheckNazli,
        Repair
	}
}
