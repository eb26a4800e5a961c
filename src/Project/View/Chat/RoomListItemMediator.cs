/*
 * Turns a click on a room list item into a JoinRoom event on the shared dispatcher, carrying the
 * item's room key. The listener is added on register and removed on remove.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Project.View.Chat
{
	public class RoomListItemMediator : EventMediator
	{
		[Inject] public RoomListItemView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(RoomListItemEvent.Clicked, OnClicked);
		}

		private void OnClicked(IEvent payload)
		{
			dispatcher.Dispatch(Assets.Scripts.Service.Chat.MelsalinSocketEvent.JoinRoom, view.Key);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(RoomListItemEvent.Clicked, OnClicked);
		}
	}
}
