/*
 * Panel settings for the pause screen: name and layer are fixed, and their setters discard the
 * value.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Pause {
	public class PausePanelVo : IPanelVo {
		public string Name {
			get => "PauseScreen";
			set => _ = value;
		}
		
		public bool RemoveAll { get; set; }
		
		public int LayerIndex { get => 1; set => _ = value; }
		public bool NotCancellable { get; set; }
	}
}
