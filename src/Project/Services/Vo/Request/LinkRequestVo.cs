/*
 * Serializable request body whose constructor sets all five fields at once, pairing the provider
 * type and its access token with the profile photo, email and user name sent along.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// Links a provider account to the logged-in player.
	/// </summary>
	[Serializable]
	public class LinkRequestVo
	{
		public LoginType Type;
		public string AccessToken;
		public string PhotoUrl;
		public string Email;
		public string UserName;

		public LinkRequestVo(LoginType type, string accessToken, string photoUrl, string email, string userName)
		{
			Type = type;
			AccessToken = accessToken;
			PhotoUrl = photoUrl;
			Email = email;
			UserName = userName;
		}
	}
}
