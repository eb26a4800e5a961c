/*
 * Chat operations over a socket. Four settable SocketListener properties receive message, history,
 * report and status responses, while Send, SendReport, GetHistory, Block and IsBlocked issue
 * requests or checks. Assigning a listener with = replaces the stored delegate, whereas += reads
 * it, combines the two and writes the result back.
 */
using Assets.Scripts.Service.Chat.Complain;
using Assets.Scripts.Service.Chat.Vo;

namespace Assets.Scripts.Service.Chat
{
    // Service to communicate with socket about chat operations.

    public interface IChatService
    {
        SocketListener<ChatResponseVo> OnMessageReceivedAction { get; set; }
        SocketListener<ChatHistoryResponseVo> OnHistoryReceivedAction { get; set; }
        SocketListener<ChatReportResponseVo> OnChatReportReceivedAction { get; set; }
        SocketListener<ChatStatusResponseVo> OnChatStatusReceivedAction { get; set; }
        void Send ( string roomKey, string message );
        void SendReport(string messageId);
        /// <summary>
        /// Block and IsBlocked key users by int id, while reports name a message by its string id.
        /// </summary>
        void Block(int userId);
        bool IsBlocked(int userId);
        void GetHistory ( string roomKey );
        void Init ();
    }
}
