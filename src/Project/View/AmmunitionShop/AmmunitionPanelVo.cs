using Assets.Scripts.Core.Manager.Screen;

namespace Project.View.AmmunitionShop
{
    /// <summary>
    /// Name and LayerIndex are fixed; the panel opens as "AmmunitionPanel" on layer 1, over the
    /// running level.
    /// </summary>
    public class AmmunitionPanelVo : IPanelVo
    {
        public string Name { get { return "AmmunitionPanel"; } set { } }
        public bool RemoveAll { get; set; }
        public int LayerIndex { get { return 1; } set { } }
        public bool NotCancellable { get; set; }
    }
}
