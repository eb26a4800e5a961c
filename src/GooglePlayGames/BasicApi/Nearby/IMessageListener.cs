/*
 * Receives byte payloads from a remote endpoint, flagged reliable or not, and that endpoint's
 * disconnection, each keyed by the endpoint's id string.
 */
namespace GooglePlayGames.BasicApi.Nearby {
    public interface IMessageListener {
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
