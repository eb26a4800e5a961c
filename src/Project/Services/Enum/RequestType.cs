/*
 * Names the HTTP methods POST, valued 0, and GET, valued 1.
 */
namespace Assets.Scripts.Project.Services.Enum
{
    public enum RequestType
    {
        POST,
        GET
    }
}
