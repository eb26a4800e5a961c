/*
 * Panel descriptor for the debug star panel. It carries the callbacks for one, two or three stars
 * and for cancel.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.DebugStarPanel
{
    public class DebugStarPanelVo : IPanelVo
    {
        public string Name
        {
            // Name and LayerIndex are fixed, and their setters ignore any value written to them.
            get { return "DebugStarPanel"; }
            set { }
        }

        public bool RemoveAll { get; set; }
        public int LayerIndex
        {
            get { return 1; }
            set { }
        }

        public bool NotCancellable { get; set; }
        public PanelCallback OnOneStar { get; set; }
        public PanelCallback OnTwoStar { get; set; }
        public PanelCallback OnThreeStar { get; set; }
        public PanelCallback OnCancel { get; set; }
    }
}
