/*
 * The player's currency entries, starting as an empty list.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class WalletVo
	{
		public List<CurrencyVo> GroupList = new List<CurrencyVo>();
	}
}
