/*
 * Outgoing public chat message; ChatService.Send puts the room key in MetaKey next to the message
 * text.
 */
using System;

namespace Assets.Scripts.Service.Chat.Vo
{
    [Serializable]
    public class ChatRequestVo
    {
        public string MetaKey;
        public string Message;

        public ChatRequestVo(string metaKey, string message)
        {
            MetaKey = metaKey;
            Message = message;
        }
    }
}
