/*
 * Flood-warning payload holding a chat status and the seconds left on a ban.
 */
using System;
using Assets.Scripts.Service.Chat.Command;

namespace Assets.Scripts.Service.Chat.Complain
{
    [Serializable]
    public class ChatStatusResponseVo
    {
        public ChatStatus ChatStatus;
        public int BanSecondLeft;
    }
}
