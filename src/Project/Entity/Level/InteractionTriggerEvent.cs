/*
 * Interaction trigger events: EnteredTrooper 0 and InteractionCompleted 1.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	public enum InteractionTriggerEvent
	{
		EnteredTrooper,
		InteractionCompleted
	}
}
