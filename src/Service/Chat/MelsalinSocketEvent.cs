/*
 * Socket events: Connected is 0, Disconnected 1 and JoinRoom 2.
 */
namespace Assets.Scripts.Service.Chat
{
    public enum MelsalinSocketEvent
    {
        Connected,
        Disconnected,
        JoinRoom
    }
}
