/*
 * Declares a wallet with a balance for each CurrencyType. Add takes a type and an amount, while
 * Withdraw and HasEnough each take a CurrencyVo and return a bool. WalletEvent names the
 * balance-updated and not-enough signals.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Model.Wallet
{
	public enum WalletEvent
	{
		BalanceUpdated,
		NotEnough,
	}

	public interface IWalletModel
	{
		bool Withdraw(CurrencyVo vo);
		void Add(CurrencyType type,int amount);
		int GetBalance(CurrencyType currency);
		bool HasEnough(CurrencyVo vo);
		void Reset();
		void Load();
	}
}
