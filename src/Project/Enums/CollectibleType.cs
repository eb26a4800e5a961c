/*
 * Twelve collectible types; Empty is 0, so it is the default value.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum CollectibleType
	{
		Empty,
		Health,
		Grenade,
		Usb,
		Medal,
		Bullet,
		Battery,
		SatelliteRad,
		Radio,
		Cpu,
		Bulb,
		Cables
	}
}
