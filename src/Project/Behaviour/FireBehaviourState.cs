/*
 * Fire behaviour states: Normal is 0, so it is the default, and Firing is 1.
 */
namespace Assets.Scripts.Project.Behaviour
{
	public enum FireBehaviourState
	{
        Normal,
        Firing
	}
}
