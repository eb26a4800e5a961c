/*
 * Names backend service signals for a ready instance list, a successful login and a login error.
 */
namespace Assets.Scripts.Project.Services
{
    public enum BackendServiceEvent
    {
        InstanceListReady,
        LoggedIn,
        LoginError,
    }
}
