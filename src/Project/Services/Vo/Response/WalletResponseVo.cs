/*
 * Serializable response that wraps the wallet as a list of CurrencyVo entries.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class WalletResponseVo
	{
		public List<CurrencyVo> Wallet;
	}
}
