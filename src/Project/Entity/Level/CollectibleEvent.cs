/*
 * Collectible event enum; its single member, Collected, has value 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	
public enum CollectibleEvent
	{
		Collected
	}
}
