using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// ResponseCode is one of the linking codes in ResponseCodes (1, 100, 200, 250, 300).
	/// </summary>
	[Serializable]
	public class LinkResponseVo
	{
		public LoginType LinkType;
		public int ResponseCode;
	}
}
