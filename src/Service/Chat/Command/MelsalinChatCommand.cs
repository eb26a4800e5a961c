/*
 * Command names that chat socket messages are sent and listened under; ChatService uses all four.
 */
namespace Assets.Scripts.Service.Chat.Command
{
    public class MelsalinChatCommand
    {
        public const string PublicChat = "public-chat";
        public const string Report = "chat-report";
        public const string ChatHistory = "chat-history";
        public const string FloodWarn = "chat-flood-warn";
    }
}
