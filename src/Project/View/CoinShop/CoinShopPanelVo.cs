/*
 * Panel descriptor that always opens "CoinShopScreen" on layer 1, and ignores assignments to those
 * two values.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.CoinShop
{
	public class CoinShopPanelVo : IPanelVo
	{
		public string Name { get => "CoinShopScreen"; set { } }
		public bool RemoveAll { get; set; }
		public int LayerIndex { get => 1; set { } }
		public bool NotCancellable { get; set; }
	}
}
