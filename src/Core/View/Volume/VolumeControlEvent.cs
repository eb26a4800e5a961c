/*
 * Volume control events: Update 0, ToggleMute 1, Mute 2, Unmute 3.
 */
namespace Assets.Scripts.Core.View.Volume
{
	
public enum VolumeControlEvent
	{
		Update,
		ToggleMute,
		Mute,
		Unmute
	}
}
