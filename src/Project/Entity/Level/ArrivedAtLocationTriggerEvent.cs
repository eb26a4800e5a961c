/*
 * Arrival trigger event enum with one member, EnteredTrooper, valued 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	public enum ArrivedAtLocationTriggerEvent
	{
		EnteredTrooper
	}
}
