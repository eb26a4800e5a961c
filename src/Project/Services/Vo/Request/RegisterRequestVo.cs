using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// For a device account ExternalId is the device id and the profile fields are empty.
	/// </summary>
	[Serializable]
	public class RegisterRequestVo
	{
		public LoginType Type;
		public string ExternalId;
		public string DeviceId;
		public string LanguageCode;
		public string Email;
		public string UserName;
		public string PhotoUrl;
	}
}
