/*
 * Kinds of chat list rows, valued 0 to 6 from Mine to Ban.
 */
namespace Assets.Scripts.Service.Chat.Command
{
    public enum ChatListItemType
    {
        Mine,
        User,
        UserJoined,
        UserLeft,
        Report,
        Warn,
        Ban
    }
}
