/*
 * Mission level types: Attack 0, Defense 1, Stealth 2, in order.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum MissionLevelType
	{
		Attack,
		Defense,
		Stealth
	}
}
