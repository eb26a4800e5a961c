/*
 * Tire event enum; its only member, Completed, has value 0.
 */
namespace Assets.Scripts.Project.Entity.Tire
{
	public enum TireEvent
	{
		Completed
	}
}
