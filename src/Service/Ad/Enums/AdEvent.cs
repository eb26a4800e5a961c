/*
 * Names the ad signals AdClosed and AdOpening, valued 0 and 1.
 */
namespace Assets.Scripts.Service.Ad.Enums
{
	public enum AdEvent
	{
		AdClosed,
		AdOpening
	}
}
