/*
 * Chat history reply; ChatService accepts a null List.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Service.Chat.Vo
{
    [Serializable]
    public class ChatHistoryResponseVo
    {
        public List<ChatResponseVo> List;

    }
}
