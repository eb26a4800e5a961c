/*
 * Describes the top score panel for the screen manager: its name and layer index are fixed and
 * ignore assignment, while the two flags are settable.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Reward
{
    public class TopScorePanelVo : IPanelVo
    {
        public string Name { get { return "TopScoreScreen"; } set { } }
        public bool RemoveAll { get; set; }
        public int LayerIndex { get { return 1; } set { } }

        public bool NotCancellable { get; set; }
    }
}
