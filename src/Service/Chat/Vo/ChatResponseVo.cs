/*
 * One chat message as received from the socket. ChatService sets Type locally to Mine or User by
 * comparing ids. Json.NET skips Time and BanTime.
 */
using Assets.Scripts.Service.Chat.Command;
using Assets.Scripts.Service.User;
using Newtonsoft.Json;

namespace Assets.Scripts.Service.Chat.Vo
{
    [System.Serializable]
    public class ChatResponseVo
    {
        public string Id;
        public UserProfile User;
        public string Message;

        public ChatListItemType Type;
        
        [JsonIgnore]
        public long Time;
        [JsonIgnore]
        public int BanTime;

    }
}
