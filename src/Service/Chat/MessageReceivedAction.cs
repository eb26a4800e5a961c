/*
 * Handler for a single ChatResponseVo. Its signature matches SocketListener<ChatResponseVo>, but
 * the two delegate types do not convert to each other implicitly.
 */
using Assets.Scripts.Service.Chat.Vo;

namespace Assets.Scripts.Service.Chat
{
    public delegate void MessageReceivedAction ( ChatResponseVo vo );
}
