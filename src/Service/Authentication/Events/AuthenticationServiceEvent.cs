/*
 * Authentication service outcomes. Register, login, link and reset each have a success member and
 * an error member, followed by five further states, with values running 0 to 12.
 */
namespace Assets.Scripts.Service.Authentication.Events
{
    public enum AuthenticationServiceEvent
    {
        Registered,
        RegisterError,

        LoggedIn,
        LoginError,

        Linked,
        LinkError,

        Reset,
        ResetError,
        
        /// <summary>
        /// Blank lines do not affect numbering, so AlreadyLinked is 8.
        /// </summary>
        AlreadyLinked,
        
        SwitchUser,
        ProviderRegister,
        LoggedOut,
        
        AlreadyLoggedIn
    }
}
