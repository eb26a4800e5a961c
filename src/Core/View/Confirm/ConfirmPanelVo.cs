using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Core.View.Confirm
{
    /// <summary>
    /// Texts and callbacks of a confirm or alert panel. It opens on layer 1 over the panels
    /// already open.
    /// </summary>
    public class ConfirmPanelVo : PanelVo
    {
        public ConfirmPanelVo()
        {
            LayerIndex = 1;
            RemoveAll = false;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public string ButtonLabel { get; set; }
        public string CancelButtonLabel { get; set; }
        public string IconName { get; set; }
        public PanelCallback OnConfirm { get; set; }
    }
}
