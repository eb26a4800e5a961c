/*
 * Bundle events: Loaded is 0 and Error is 1, in declaration order.
 */
namespace Assets.Scripts.Core.Manager.Bundle
{
	public enum BundleEvent
	{
		Loaded,
		Error
	}
}
