using System;
using Newtonsoft.Json;

namespace Assets.Scripts.Service.Chat.Vo
{
    /// <summary>
    /// One socket frame: {"command": ..., "data": ...}. Replies come in the same shape.
    /// </summary>
    [Serializable]
    public class MelsalinSocketMessage
    {
        [JsonProperty("command")]
        public string Command;

        [JsonProperty("data")]
        public object Data;

        public MelsalinSocketMessage(string command, object payload)
        {
            Command = command;
            Data = payload;
        }
    }
}
