/*
 * Serializable login body set entirely by its constructor: provider type, access token, and the
 * sending device's id and platform string.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class LoginRequestVo
	{
		public LoginType Type;
		public string AccessToken;
		public string DeviceId;
		public string Platform;

		public LoginRequestVo(LoginType type, string accessToken, string deviceId, string platform)
		{
			Type = type;
			AccessToken = accessToken;
			DeviceId = deviceId;
			Platform = platform;
		}
	}
}
