/*
 * Hooks the view's Send, Report, Block and Back events and the app-wide JoinRoom event. It assigns
 * its own handlers to the chat and room services' message, history, report, status and
 * list-updated actions, replacing any handlers already there, and then asks for the room list.
 * OnRemove sets all five actions back to null. Joining a room sets the view's SelectedRoom, clears
 * the messages, joins through the room service and requests that room's history, which arrives in
 * OnHistory.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Chat.Command;
using Assets.Scripts.Service.Chat.Complain;
using Assets.Scripts.Service.Chat.Vo;
using Assets.Scripts.Service.Room;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Project.View.Chat
{
	/// <summary>
	/// Joins the chat panel to the chat and room services. The panel enters the first listed
	/// room; a room tapped in the list (MelsalinSocketEvent.JoinRoom) replaces it and shows that
	/// room's history. Messages of blocked users are not shown.
	/// </summary>
	public class ChatPanelMediator : EventMediator
	{
		[Inject] public ChatPanelView view { get; set; }

		[Inject] public IChatService chatService { get; set; }

		[Inject] public IRoomService roomService { get; set; }

		public override void OnRegister()
		{
			view.Init();
			view.dispatcher.AddListener(ChatPanelEvent.Send, OnSend);
			view.dispatcher.AddListener(ChatPanelEvent.Report, OnReport);
			view.dispatcher.AddListener(ChatPanelEvent.Block, OnBlock);
			view.dispatcher.AddListener(ChatPanelEvent.Back, OnBack);
			dispatcher.AddListener(MelsalinSocketEvent.JoinRoom, OnJoinRoom);

			chatService.OnMessageReceivedAction = OnMessage;
			chatService.OnHistoryReceivedAction = OnHistory;
			chatService.OnChatReportReceivedAction = OnReported;
			chatService.OnChatStatusReceivedAction = OnStatus;
			roomService.OnListUpdatedAction = OnListUpdated;

			roomService.RefreshList();
		}

		private void OnListUpdated()
		{
			var list = roomService.GetList();
			// A room is joined automatically only while none is selected, so later list refreshes
			// keep the current room. An empty list joins nothing.
			if (string.IsNullOrEmpty(view.SelectedRoom) && list.Count > 0)
			{
				JoinRoom(list[0].MetaKey);
			}

			// SelectedRoom is read after the possible join above, so it already names the room
			// just joined.
			view.UpdateList(list, view.SelectedRoom);
		}

		private void OnJoinRoom(IEvent payload)
		{
			JoinRoom((string) payload.data);
			view.UpdateList(roomService.GetList(), view.SelectedRoom);
		}

		private void JoinRoom(string roomKey)
		{
			view.SelectedRoom = roomKey;
			view.ClearMessages();
			roomService.Join(roomKey);
			chatService.GetHistory(roomKey);
		}

		private void OnSend()
		{
			var message = view.Message;
			// An empty message, or any send before a room is selected, is dropped.
			if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(view.SelectedRoom)) return;
			chatService.Send(view.SelectedRoom, message);
		}

		private void OnReport()
		{
			// SelectedVo is the row whose report or block button was pressed. A report sends that
			// message's Id and a block sends its user's UserId.
			chatService.SendReport(view.SelectedVo.Id);
		}

		private void OnBlock()
		{
			chatService.Block(view.SelectedVo.User.UserId);
		}

		private void OnBack()
		{
			// The current room is left before the lobby panel opens.
			roomService.Leave();
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LobbyScreen"});
		}

		private void OnMessage(ChatResponseVo vo)
		{
			if (chatService.IsBlocked(vo.User.UserId)) return;
			view.Add(vo);
		}

		/// <summary>
		/// The history comes oldest first; Add puts each on top, so the newest ends up first.
		/// </summary>
		private void OnHistory(ChatHistoryResponseVo vo)
		{
			// Clearing first means a repeated history reply replaces the list instead of doubling
			// it.
			view.ClearMessages();
			if (vo.List == null) return;
			foreach (var message in vo.List)
			{
				if (!chatService.IsBlocked(message.User.UserId)) view.Add(message);
			}
		}

		private void OnReported(ChatReportResponseVo vo)
		{
			// Only a report the server accepted adds the localized thank-you line, as a
			// Report-type row.
			if (!vo.Complained) return;
			view.Add(new ChatResponseVo {Type = ChatListItemType.Report, Message = view.model.GetText("ThanksReport")});
		}

		private void OnStatus(ChatStatusResponseVo vo)
		{
			// Warn adds a localized flood notice row, Ban passes the seconds left on the ban to
			// the view, and any other status does nothing.
			switch (vo.ChatStatus)
			{
				case ChatStatus.Warn:
					view.Add(new ChatResponseVo {Type = ChatListItemType.Warn, Message = view.model.GetText("Flood")});
					break;
				case ChatStatus.Ban:
					view.OnBanned(vo.BanSecondLeft);
					break;
			}
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(ChatPanelEvent.Send, OnSend);
			view.dispatcher.RemoveListener(ChatPanelEvent.Report, OnReport);
			view.dispatcher.RemoveListener(ChatPanelEvent.Block, OnBlock);
			view.dispatcher.RemoveListener(ChatPanelEvent.Back, OnBack);
			dispatcher.RemoveListener(MelsalinSocketEvent.JoinRoom, OnJoinRoom);

			chatService.OnMessageReceivedAction = null;
			chatService.OnHistoryReceivedAction = null;
			chatService.OnChatReportReceivedAction = null;
			chatService.OnChatStatusReceivedAction = null;
			roomService.OnListUpdatedAction = null;
		}
	}
}
