/*
 * Destroy object mediator event enum with one member, Boom, valued 0.
 */
namespace Assets.Scripts.Project.Entity.DestoryObject
{
	public enum DestroyObjectMediatorEvent
	{
		Boom
	}
}
