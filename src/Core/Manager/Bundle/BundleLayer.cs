/*
 * Nine bundle layers, Common (0) through Special6 (8), as taken by IBundleModel.
 */
namespace Assets.Scripts.Core.Manager.Bundle
{
	public enum BundleLayer
	{
		Common,
		Common2,
		Common3,
		Special1,
		Special2,
		Special3,
		Special4,
		Special5,
		Special6
	}
}
