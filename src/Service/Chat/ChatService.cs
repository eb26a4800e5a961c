/*
 * Chat client built on the shared socket service. Init must run first: it creates the block list
 * and waits for MelsalinSocketEvent.Connected. After that event, incoming public messages,
 * history, report replies and flood warnings are routed to the matching SocketListener properties,
 * each invoked only if it is set. Single messages and history entries are tagged Mine or User
 * before they are passed on. Send, SendReport and GetHistory each wrap a request in a
 * MelsalinSocketMessage under the matching command name.
 */
using System.Collections.Generic;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Chat.Command;
using Assets.Scripts.Service.Chat.Complain;
using Assets.Scripts.Service.Chat.Vo;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;


namespace Assets.Scripts.Service.Chat
{
    public class ChatService : IChatService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public ISocketService socketService { get; set; }
        
        [Inject]
        public IAuthenticationService authService { get; set; }

        /// <summary>
        /// Kept in memory for this instance only and created by Init, so Block and IsBlocked throw
        /// if called before Init; duplicate ids are kept.
        /// </summary>
        public List<int> _blockedUsers;


        public SocketListener<ChatResponseVo> OnMessageReceivedAction { get; set; }
        public SocketListener<ChatHistoryResponseVo> OnHistoryReceivedAction { get; set; }
        public SocketListener<ChatReportResponseVo> OnChatReportReceivedAction { get; set; }
        public SocketListener<ChatStatusResponseVo> OnChatStatusReceivedAction { get; set; }

        public void Init()
        {
            // The socket listeners are registered inside the Connected handler, not here, because
            // they need a live connection.
            dispatcher.AddListener(MelsalinSocketEvent.Connected, OnConnected);
            _blockedUsers = new List<int>();
        }

        private void OnConnected(IEvent payload)
        {
            socketService.Listen<ChatResponseVo>(MelsalinChatCommand.PublicChat, OnMessageReceived);
            socketService.Listen<ChatHistoryResponseVo>(MelsalinChatCommand.ChatHistory, OnHistoryReceived);
            socketService.Listen<ChatReportResponseVo>(MelsalinChatCommand.Report, OnReported);
            socketService.Listen<ChatStatusResponseVo>(MelsalinChatCommand.FloodWarn, OnStatus);
        }
        
        private void OnReported(ChatReportResponseVo vo)
        {
            if (OnChatReportReceivedAction != null)
            {
                OnChatReportReceivedAction(vo);
            }
        }
        
        private void OnStatus(ChatStatusResponseVo vo)
        {
            if (OnChatStatusReceivedAction != null)
            {
                OnChatStatusReceivedAction(vo);
            }
        }
        
        private void OnHistoryReceived(ChatHistoryResponseVo vo)
        {
            // A history whose List is null is still passed to the listener, with nothing tagged.
            if (vo.List != null)
            {
                foreach (var response in vo.List)
                {
                    CheckIsMe(response);
                }
            }

            if (OnHistoryReceivedAction != null)
            {
                OnHistoryReceivedAction(vo);
            }
        }

        private void CheckIsMe(ChatResponseVo responseVo)
        {
            // The numeric sender id is compared as text; for example, UserId 42 becomes "42" and
            // matches only an auth UserId of exactly "42". A null User throws.
            responseVo.Type = responseVo.User.UserId.ToString() == authService.UserId ? ChatListItemType.Mine : ChatListItemType.User;
        }

        private void OnMessageReceived(ChatResponseVo vo)
        {
            CheckIsMe(vo);

            if (OnMessageReceivedAction != null)
            {
                OnMessageReceivedAction(vo);
            }
        }

        public void Send(string roomKey, string message)
        {
            // The room key travels in the request's MetaKey field.
            socketService.Send(new MelsalinSocketMessage(MelsalinChatCommand.PublicChat, new ChatRequestVo(roomKey, message)));
        }

        public void SendReport(string messageId)
        {
            var request = new ChatReportRequestVo(messageId);
            socketService.Send(new MelsalinSocketMessage(MelsalinChatCommand.Report, request));
        }

        public void GetHistory(string roomKey)
        {
            var request = new JoinRoomRequestVo(roomKey);
            socketService.Send(new MelsalinSocketMessage(MelsalinChatCommand.ChatHistory, request));
        }

        public void Block(int userId)
        {
            Debug.Log(userId);
            _blockedUsers.Add(userId);
        }

        public bool IsBlocked(int userId)
        {
          return  _blockedUsers.Contains(userId);
        }
    }
}
