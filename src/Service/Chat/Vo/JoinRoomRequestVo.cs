using System;

namespace Assets.Scripts.Service.Chat.Vo
{
    /// <summary>
    /// Names a room by its key, for joining, leaving and asking for its history.
    /// </summary>
    [Serializable]
    public class JoinRoomRequestVo
    {
        public string MetaKey;

        public JoinRoomRequestVo(string roomKey)
        {
            MetaKey = roomKey;
        }
    }
}
