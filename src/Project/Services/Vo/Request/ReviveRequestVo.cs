/*
 * Serializable request body holding a single ReviveType, set once through the constructor.
 */
using System;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class ReviveRequestVo
	{
		public ReviveType ReviveType;

		public ReviveRequestVo(ReviveType reviveType)
		{
			ReviveType = reviveType;
		}
	}
}
