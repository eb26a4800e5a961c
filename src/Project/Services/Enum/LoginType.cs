/*
 * Lists the login methods DEVICE, GAMECENTER, FACEBOOK and GOOGLE, valued 0 through 3.
 */
namespace Assets.Scripts.Project.Services.Enum
{
    public enum LoginType
    {
        DEVICE,
        GAMECENTER,
        FACEBOOK,
        GOOGLE
    }
}
