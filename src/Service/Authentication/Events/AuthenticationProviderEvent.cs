/*
 * Events from a sign-in provider, valued 0 to 4; Inited and PhotoLoaded go beyond login and
 * logout.
 */
namespace Assets.Scripts.Service.Authentication.Events
{
    public enum AuthenticationProviderEvent
    {
        LoggedIn,
        Logout,
        LoginError,
        Inited,
        PhotoLoaded
    }
}
