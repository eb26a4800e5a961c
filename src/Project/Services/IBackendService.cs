/*
 * Declares the backend entry point: Request takes a RequestVo, and there are getters for the
 * server URL and the recent requests as text.
 */
using Assets.Scripts.Project.Services.Vo;

namespace Assets.Scripts.Project.Services
{
    public interface IBackendService
    {
        void Request(RequestVo request);
        string GetServerUrl();
        string GetLastRequests();
    }
}
