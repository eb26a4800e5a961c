using System;
using Assets.Scripts.Service.User;

namespace Assets.Scripts.Service.Chat.Vo
{
    /// <summary>
    /// Sent to everyone when a user enters the room MetaKey.
    /// </summary>
    [Serializable]
    public class UserJoinedResponseVo
    {
        public string MetaKey;
        public UserProfile User;
    }
}
