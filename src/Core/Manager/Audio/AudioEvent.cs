/*
 * Nine audio event names, numbered 0 (Play) through 8 (UnMute) by order.
 */
namespace Assets.Scripts.Core.Manager.Audio
{
	public enum AudioEvent
	{
		Play,
		ToggleEffects,
		ToggleMusic,
		Update,
		StartThemeSong,
		StopThemeSong,
		StartGameplay,
		Mute,
		UnMute
	}
}
