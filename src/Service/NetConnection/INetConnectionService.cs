namespace Assets.Scripts.Service.NetConnection
{
    /// <summary>
    /// Watches the network; NetConnectionEvent.StatusChanged carries the new NetConnectionStatus.
    /// </summary>
    public interface INetConnectionService
    {
        bool Available { get; }
        /// <summary>
        /// Starts watching. With keepChecking false the watch ends after the first status.
        /// </summary>
        void Init(bool keepChecking);
    }
}
