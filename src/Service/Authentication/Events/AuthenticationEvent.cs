/*
 * Authentication outcomes and states, valued 0 to 6 from Registered to LoggingIn.
 */
namespace Assets.Scripts.Service.Authentication.Events
{
    public enum AuthenticationEvent
    {
        Registered,
        LoggedIn,
        Linked,
        Reset,
        Error,
        Logout,
        LoggingIn
    }
}
