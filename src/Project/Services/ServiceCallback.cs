/*
 * Declares a void callback that receives a RequestVo; IAuthenticationModule.Logout takes one.
 */
using Assets.Scripts.Project.Services.Vo;

namespace Assets.Scripts.Project.Services
{
    public delegate void ServiceCallback(RequestVo request);
}
