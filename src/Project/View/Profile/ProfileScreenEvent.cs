/*
 * Names profile screen signals: close, reset and user name check.
 */
namespace Assets.Scripts.Project.View.Profile
{
    public enum ProfileScreenEvent
    {
        Close,
        Reset,
        CheckUserName,
    }
}
