/*
 * Game-wide event enum with a single member, SaveGame, valued 0.
 */
namespace Assets.Scripts.Core.Events
{
	public enum BaseGameEvent
	{
		SaveGame
	}
}
