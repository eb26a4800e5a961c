/*
 * Serializable reply to a chat report, carrying the Complained flag.
 */
using System;

namespace Assets.Scripts.Service.Chat.Complain
{
    [Serializable]
    public class ChatReportResponseVo
    {
        public bool Complained;
    }
}
