/*
 * Request body holding the one name string to check.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class CheckUserNameRequestVo
	{
		public string Name;
	}
}
