/*
 * Authentication contract in which Login, Register and Report each come in two overloads, and the
 * typed Login, Register and Link take a ServiceType with provider data. Only Logout takes a
 * callback; the other operations return void. State is read through Connected, UserId, AccessToken
 * and IsDeviceAccount.
 */
namespace Assets.Scripts.Service.Authentication
{
    public interface IAuthenticationService
    {
        void Login ();
        bool Connected { get; }
        string UserId { get; }
        string AccessToken { get; }
        bool IsDeviceAccount { get; }

        void Logout(Assets.Scripts.Project.Services.ServiceCallback callback);

        void Link(ServiceType type, string accessToken, string photoUrl, string email, string userName);
        void Login(ServiceType type, string accessToken);
        void Register();
        /// <summary>
        /// Unlike Register(), this overload carries an external id plus email, user name and photo
        /// url.
        /// </summary>
        void Register(ServiceType type, string externalId, string email, string userName, string photourl);
        void Reset();

        void Report(string errorInfo);
        void Report(string errorInfo, string errorInfo2);
    }
}
