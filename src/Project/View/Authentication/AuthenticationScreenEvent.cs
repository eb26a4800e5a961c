/*
 * Names the authentication screen's Login and Logout actions, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.Authentication
{
    public enum AuthenticationScreenEvent
    {
        Login,
        Logout
    }
}
