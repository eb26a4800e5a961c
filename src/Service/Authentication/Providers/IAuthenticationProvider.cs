namespace Assets.Scripts.Service.Authentication.Providers
{
    /// <summary>
    /// One sign-in provider (Facebook, Google Play...), bound by its ServiceType name.
    /// </summary>
    public interface IAuthenticationProvider
    {
        void Init();
        void Login();
        void Logout();
        bool Connected { get; }
        string Username { get; }
        string UserId { get; }
        string AccessToken { get; }
        string PhotoUrl { get; }
        string Email { get; }
        ServiceType Type { get; }
        int Priority { get; }
    }
}
