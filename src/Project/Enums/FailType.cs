/*
 * Fail types: TimeOut 0, TrooperDead 1, HostageDead 2, in declaration order.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum FailType
	{
		TimeOut,
		TrooperDead,
		HostageDead
	}
}
