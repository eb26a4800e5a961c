/*
 * Describes a panel to show, with its name, layer index, a RemoveAll flag and cancel settings.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
    public class PanelVo : IPanelVo
    {
        /// <summary>
        /// Defaults: layer 0 and RemoveAll true; NotCancellable stays false and OnCancel null.
        /// </summary>
        public PanelVo()
        {
            LayerIndex = 0;
            RemoveAll = true;
        }

        public string Name { get; set; }
        public int LayerIndex { get; set; }
        public bool RemoveAll { get; set; }
        public bool NotCancellable { get; set; }
        public PanelCallback OnCancel { get; set; }
    }
}
