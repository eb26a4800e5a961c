using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Info;

namespace Assets.Scripts.Core.View.Info
{
    /// <summary>
    /// Help spots to show one after another; OnClose runs when the panel closes. It opens on
    /// layer 1 over the panels already open.
    /// </summary>
    public class InfoPanelVo : PanelVo
    {
        public InfoPanelVo()
        {
            LayerIndex = 1;
            RemoveAll = false;
        }

        public InfoObjects[] InfoObjects { get; set; }
        public bool isTrooperScreen { get; set; }
        public PanelCallback OnClose { get; set; }
    }
}
