/*
 * Panel descriptor that always opens "CountDownScreen" on layer 1, and ignores assignments to
 * those two values.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.CountDown
{
	public class CountDownPanelVo : IPanelVo
	{
		public string Name { get => "CountDownScreen"; set { } }
		public bool RemoveAll { get; set; }
		public int LayerIndex { get => 1; set { } }
		public bool NotCancellable { get; set; }
	}
}
