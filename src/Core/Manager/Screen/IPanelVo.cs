/*
 * Panel descriptor: name, layer index, and the RemoveAll and NotCancellable flags.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
    public interface IPanelVo
    {
        string Name { get; set; }
        int LayerIndex { get; set; }
        bool RemoveAll { get; set; }
        bool NotCancellable { get; set; }
    }
}
