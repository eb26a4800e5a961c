using System;
using Newtonsoft.Json;

namespace Service.Room
{
    /// <summary>
    /// A chat room as the server lists it. Selected marks the room the player is in and is
    /// kept on this side only.
    /// </summary>
    [Serializable]
    public class MelsalinRoom
    {
        public string MetaKey;
        public string RoomName;
        public int UserCount;

        [JsonIgnore]
        public bool Selected;
    }
}
