/*
 * Drives the chat panel: it sends typed messages, lists the chat rooms with a total online count,
 * shows incoming messages in a recycled scrolling list, and locks input during a ban countdown.
 * The view raises ChatPanelEvent signals on its dispatcher and puts the data the listener needs
 * into its public properties first, such as Message and SelectedVo. Init must run before Add,
 * ClearMessages or any list scrolling, because it creates the message list and registers
 * OnGetItemByIndex as the row factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Chat.Vo;
using Command = Assets.Scripts.Service.Chat.Command;
using DG.Tweening;
using Service.Room;
using strange.extensions.dispatcher.eventdispatcher.api;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Project.View.Chat
{
	public class ChatPanelView : ModelView
	{
		public TMP_InputField MessageField;
		public TextMeshProUGUI MessageLabel;
		public Button SendButton;
		public Transform RoomListContainer;
		public TextMeshProUGUI OnlineUserCount;
		public LoopListView2 MessageContainer;

		/// <summary>
		/// Newest message sits at index 0, and the list view reads rows from here by index.
		/// </summary>
		private List<ChatResponseVo> _messageList;
		private Coroutine _coroutine;

		public string SelectedRoom { get; set; }
		public ChatResponseVo SelectedVo { get; set; }

		/// <summary>
		/// Trimmed, so a field holding only spaces counts as empty for both the send button and
		/// OnSend.
		/// </summary>
		public string Message => MessageField.text.Trim();

		private void Update()
		{
			// Enter sends whenever the panel is active, whether or not the field has focus, and
			// OnSend drops empty input.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) OnSend();
		}

		public void OnValueChanged()
		{
			SendButton.interactable = !string.IsNullOrEmpty(Message);
		}

		public void OnSend()
		{
			if (string.IsNullOrEmpty(Message)) return;
			// The listener reads Message during this dispatch, so the field is cleared only
			// afterwards.
			dispatcher.Dispatch(ChatPanelEvent.Send);
			MessageField.text = string.Empty;
			OnValueChanged();
		}

		public void Report(ChatResponseVo vo)
		{
			SelectedVo = vo;
			dispatcher.Dispatch(ChatPanelEvent.Report);
		}

		public void Block(ChatResponseVo vo)
		{
			SelectedVo = vo;
			dispatcher.Dispatch(ChatPanelEvent.Block);
		}

		public void OnBack()
		{
			MessageContainer.ResetListView();
			dispatcher.Dispatch(ChatPanelEvent.Back);
		}

		public void UpdateList(List<MelsalinRoom> list, string roomKey)
		{
			var userCount = 0;
			for (var i = 0; i < list.Count; i++)
			{
				// Assumes the container already holds at least list.Count children, one child per
				// room in list order.
				var child = RoomListContainer.GetChild(i).gameObject;
				child.SetActive(true);
				var itemView = child.GetComponent<RoomListItemView>();
				// Exactly one room, the one whose MetaKey equals roomKey, is flagged as selected;
				// the rest are cleared.
				if (roomKey == list[i].MetaKey)
					list[i].Selected = true;
				else
					list[i].Selected = false;

				itemView.Vo = list[i];
				// The online figure is the sum over all rooms, so rooms with 3 and 5 users show 8.
				userCount += list[i].UserCount;
			}

			OnlineUserCount.text = userCount.ToString();
		}

		public void Init()
		{
			_messageList = new List<ChatResponseVo>();
			MessageContainer.InitListView(-1, OnGetItemByIndex);
		}

		public void ClearMessages()
		{
			Debug.Log("ClearMessages");
			_messageList.Clear();
			MessageContainer.SetListItemCount(0);
			MessageContainer.RefreshAllShownItem();
		}

		public int GetTime()
		{
			var d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var t = (DateTime.UtcNow - d).TotalSeconds;
			return (int) t;
		}

		public void Add(ChatResponseVo vo)
		{
			Debug.Log("Add");
			vo.Time = GetTime();
			// Inserting at the front and raising the count puts the new message at the top of the
			// list.
			_messageList.Insert(0, vo);
			MessageContainer.SetListItemCount(_messageList.Count);
		}

		private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
		{
			// Returning null tells the list view there is no row for this index.
			if (index < 0 || index >= _messageList.Count) return null;
			var vo = _messageList[index];
			if (vo == null) return null;
			LoopListViewItem2 item;
			switch (vo.Type)
			{
				case Command.ChatListItemType.Mine:
					item = listView.NewListViewItem("MyMessageListItem");
					break;
				case Command.ChatListItemType.User:
					item = listView.NewListViewItem("MessageListItem");
					break;
				case Command.ChatListItemType.UserJoined:
				case Command.ChatListItemType.UserLeft:
				case Command.ChatListItemType.Report:
				case Command.ChatListItemType.Warn:
				case Command.ChatListItemType.Ban:
					item = listView.NewListViewItem("SystemMessageListItem");
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			var itemScript = item.GetComponent<ChatListItem>();
			// Pooled rows are reused, so Vo is only assigned on the row's first use, but
			// SetItemData runs on every fetch to bind the current message.
			if (!item.IsInitHandlerCalled)
			{
				item.IsInitHandlerCalled = true;
				itemScript.Vo = vo;
			}

			itemScript.SetItemData(vo, index);

			return item;
		}

		public void OnBanned(int time)
		{
			// Only one countdown runs at a time, and a second ban while one is running is ignored.
			if (_coroutine != null) return;
			_coroutine = StartCoroutine(WaitForBanTime(time));
			MessageField.gameObject.SetActive(false);
			MessageLabel.gameObject.SetActive(true);
		}

		private IEnumerator WaitForBanTime(int time)
		{
			var text = model.GetText("ChatBan");
			text = string.Format(text, time, model.GetText("Flood"));
			MessageLabel.text = text;
			yield return new WaitForSeconds(1);
			// Each step shows the remaining seconds and then recurses with one less, so a ban of 2
			// shows 2, 1, 0 and restores the input field about 3 seconds later.
			if (time - 1 >= 0)
				StartCoroutine(WaitForBanTime(time - 1));
			else
			{
				_coroutine = null;
				MessageField.gameObject.SetActive(true);
				MessageLabel.gameObject.SetActive(false);
			}
		}
	}
}
