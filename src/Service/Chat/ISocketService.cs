/*
 * Socket contract: Connect, then Send a message with or without a typed listener, or Listen for a
 * command. RemoveListener takes only the command string, so removal works per command. Connected
 * reports the link state.
 */
using Assets.Scripts.Service.Chat.Vo;

namespace Assets.Scripts.Service.Chat
{
    // Handles socket operations.

    public interface ISocketService
    {
        void Connect();
        void Send(MelsalinSocketMessage message);
        void Send<T>(MelsalinSocketMessage message, SocketListener<T> listener);
        void Listen<T>(string command, SocketListener<T> listener);
        void RemoveListener(string command);
        bool Connected { get; }
    }
}
