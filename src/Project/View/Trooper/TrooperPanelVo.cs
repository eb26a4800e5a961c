/*
 * Panel descriptor fixed to the name "TrooperPanel" on layer 1; those setters ignore values, while
 * RemoveAll and NotCancellable stay settable.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Trooper
{
    public class TrooperPanelVo : IPanelVo
    {
        public string Name { get { return "TrooperPanel"; } set  { } }

        public bool RemoveAll { get; set; }

        public int LayerIndex { get { return 1; } set  { } }

        public bool NotCancellable { get; set; }
    }
}
