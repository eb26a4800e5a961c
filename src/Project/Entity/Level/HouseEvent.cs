/*
 * House event enum containing one member, Enter, with value 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	
public enum HouseEvent
	{
		Enter
	}
}
