/*
 * Serializable request body that reports one chat message by its id.
 */
using System;

namespace Assets.Scripts.Service.Chat.Complain
{
    [Serializable]
    public class ChatReportRequestVo
    {
        public string MessageId;

        public ChatReportRequestVo(string messageId)
        {
            MessageId = messageId;
        }
    }
}
