/*
 * Serializable profile data with an image URL, a user name and an IsEditable flag.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class ProfileResponseVo
	{
		public string ProfileImageUrl;
		public string UserName;
		public bool IsEditable;
	}
}
