/*
 * Focus camera event enum with a single member, ActiveInput, valued 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	public enum FocusCameraEvent
	{
		ActiveInput
	}
}
