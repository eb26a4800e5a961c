/*
 * Serializable registration response whose only field is the registered user's id.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class RegisterResponseVo
	{
		public int UserId;
	}
}
