/*
 * Serializable response holding a user name and its ChangeNameStatus result.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class CheckUserNameResponseVo
	{
		public ChangeNameStatus ChangeNameStatus;
		public string Name;
	}
}
