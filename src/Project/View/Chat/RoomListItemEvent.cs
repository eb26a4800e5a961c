/*
 * An enum with a single value, Clicked, naming a room list row event.
 */
namespace Project.View.Chat
{
	public enum RoomListItemEvent
	{
		Clicked
	}
}
