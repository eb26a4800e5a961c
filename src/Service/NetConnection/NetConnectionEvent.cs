/*
 * Single connection event, StatusChanged, valued 0.
 */
namespace Assets.Scripts.Service.NetConnection
{
    public enum NetConnectionEvent
    {
        StatusChanged
    }
}
