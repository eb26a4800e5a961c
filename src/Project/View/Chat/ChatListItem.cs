using Assets.Scripts.Service.Chat.Vo;
using TMPro;
using UnityEngine;

namespace Project.View.Chat
{
	/// <summary>
	/// One row of the chat list: the sender's name and the message. Its report and block
	/// buttons go to the panel with this row's message.
	/// </summary>
	public class ChatListItem : MonoBehaviour
	{
		public TextMeshProUGUI UserName;
		public TextMeshProUGUI Message;

		public ChatResponseVo Vo { get; set; }

		public int Index { get; private set; }

		public void SetItemData(ChatResponseVo vo, int index)
		{
			Vo = vo;
			Index = index;
			if (UserName != null) UserName.text = vo.User != null ? vo.User.UserName : string.Empty;
			if (Message != null) Message.text = vo.Message;
		}

		public void OnReport()
		{
			GetComponentInParent<ChatPanelView>().Report(Vo);
		}

		public void OnBlock()
		{
			GetComponentInParent<ChatPanelView>().Block(Vo);
		}
	}
}
