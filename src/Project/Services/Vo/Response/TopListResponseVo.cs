using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	/// <summary>
	/// One top list per endless level.
	/// </summary>
	[Serializable]
	public class TopListResponseVo
	{
		public List<TopListsVo> TopLists;
	}
}
