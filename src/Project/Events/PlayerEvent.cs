/*
 * Player events: LevelUp is 0 and XpChanged is 1.
 */
namespace Assets.Scripts.Project.Events
{
	
public enum PlayerEvent
	{
		LevelUp,
		XpChanged
	}
}
