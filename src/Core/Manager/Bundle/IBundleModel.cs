/*
 * Contract for loading named bundles into BundleLayer slots and clearing those layers.
 */
namespace Assets.Scripts.Core.Manager.Bundle
{
	public interface IBundleModel
	{
		void LoadBundle(string name, BundleLayer layer, bool load = false);
		void Clear(BundleLayer layer, bool clearAll = true);
		void ClearLayers(BundleLayer[] layers);
	}
}
