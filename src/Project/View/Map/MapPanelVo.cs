/*
 * Panel request for the map screen: the name is fixed to "MapScreen" and the layer to 1, and
 * assignments to either are ignored.
 */
using Assets.Scripts.Core.Manager.Screen;


namespace Assets.Scripts.Project.View.Map
{
    public class MapPanelVo : IPanelVo
    {
        

        public string Name
        {
            get { return "MapScreen"; }
            set { }
        }

        public bool RemoveAll { get; set; }

        public int LayerIndex { get { return 1; } set { } }

        public bool NotCancellable { get; set; }
    }
}
