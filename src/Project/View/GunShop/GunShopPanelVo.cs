/*
 * Panel descriptor for the gun shop. Name and LayerIndex are fixed, and their setters ignore
 * writes.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.GunShop
{
	public class GunShopPanelVo : IPanelVo
	{
		public string Name { get { return "GunShopPanel"; } set { } }
		public bool RemoveAll { get; set; }
		public int LayerIndex { get { return 1; } set { } }
		public bool NotCancellable { get; set; }
	}
}
