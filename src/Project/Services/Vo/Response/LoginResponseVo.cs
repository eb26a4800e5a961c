/*
 * Serializable login response with a user id, a token and an IsDeviceAccount flag.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class LoginResponseVo
	{
		public int UserId;
		public string Token;
		public bool IsDeviceAccount;
	}
}
