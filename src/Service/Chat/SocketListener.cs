/*
 * Generic handler receiving one value of T, used here for typed socket and chat responses.
 */
namespace Assets.Scripts.Service.Chat
{
    public delegate void SocketListener<T>( T vo );
}
