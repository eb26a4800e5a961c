/*
 * Declares a login module with Login, Reset, a Logout that reports back through a ServiceCallback,
 * a photo URL and an AuthenticationErrorVo.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Authentication.Vo;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace Assets.Scripts.Service.Authentication
{
	public interface IAuthenticationModule 
	{
		void Login();
		void Reset();
		void Logout(ServiceCallback callback);
		string PhotoUrl { get; }
		AuthenticationErrorVo ErrorVo { get; }
	}
}
