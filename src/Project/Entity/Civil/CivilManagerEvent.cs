/*
 * Civil manager event enum; its single member, CivilCount, has value 0.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
	public enum CivilManagerEvent
	{
		CivilCount
	}
}
