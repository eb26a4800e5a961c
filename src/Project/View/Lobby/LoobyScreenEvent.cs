/*
 * Names lobby screen signals: effect sound, quit, game start, Facebook and chat.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LoobyScreenEvent
    {
        EffectSound,
        Quit,
        GameStart,
        Facebook,
        Chat
    }
}
