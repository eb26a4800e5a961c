/*
 * Reachability states; WaitForSignal is 0 and therefore the default.
 */
namespace Assets.Scripts.Service.NetConnection {
    public enum NetConnectionStatus
    {
        WaitForSignal,
        NotReachable,
        Reachable
    }
}
