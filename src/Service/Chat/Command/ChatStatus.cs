/*
 * Chat standing values; Normal is 0 and so the default, followed by Warn and Ban.
 */
namespace Assets.Scripts.Service.Chat.Command
{
    public enum ChatStatus
    {
        Normal,
        Warn,
        Ban
    }
}
