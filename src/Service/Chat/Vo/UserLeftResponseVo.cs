using System;
using Assets.Scripts.Service.User;

namespace Assets.Scripts.Service.Chat.Vo
{
    /// <summary>
    /// Sent to everyone when a user leaves the room MetaKey.
    /// </summary>
    [Serializable]
    public class UserLeftResponseVo
    {
        public string MetaKey;
        public UserProfile User;
    }
}
