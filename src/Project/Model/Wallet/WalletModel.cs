/*
 * Tracks the player's currency balances by indexing the player's wallet entries by currency type
 * and changing those entries in place, so each edit also shows in the saved wallet. Load must run
 * once after the player data exists. Add grants free currency, Withdraw spends free currency
 * before purchased currency, and every change dispatches BalanceUpdated. A failed withdrawal
 * outside a running level also dispatches NotEnough for coins or bullets.
 */
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Wallet
{
	public class WalletModel : IWalletModel
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		private Dictionary<CurrencyType, CurrencyVo> _map;

		[PostConstruct]
		public void OnPostConstruct()
		{
			_map = new Dictionary<CurrencyType, CurrencyVo>();
		}

		public void Load()
		{
			// Throws on a repeated currency type, so a second Load needs Reset first.
			foreach (var item in playerModel.Player.Wallet.GroupList)
			{
				_map.Add(item.CurrencyType, item);
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, item.CurrencyType);
			}
		}

		public int GetBalance(CurrencyType currency)
		{
			if (_map.ContainsKey(currency) == false)
			{
				return 0;
			}

			// Free and purchased amounts count together: 3 free and 10 purchased give 13.
			return _map[currency].Amount + _map[currency].PurchasedAmount;
		}

		public void Add(CurrencyType type, int amount)
		{
			if (_map.ContainsKey(type))
			{
				// Grants always go to the free Amount, never to PurchasedAmount.
				_map[type].Amount += amount;
			}
			else
			{
				var item = new CurrencyVo
				{
					CurrencyType = type,
					Amount = amount
				};

				_map.Add(item.CurrencyType, item);
				playerModel.Player.Wallet.GroupList.Add(item);
			}

			dispatcher.Dispatch(WalletEvent.BalanceUpdated, type);
		}

		public bool Withdraw(CurrencyVo vo)
		{
			if (vo == null)
			{
				return false;
			}

			// Zero or negative amounts are refused, and no event is dispatched.
			if (vo.Amount < 1)
			{
				return false;
			}

			if (_map.ContainsKey(vo.CurrencyType) && _map[vo.CurrencyType].Amount >= vo.Amount)
			{
				_map[vo.CurrencyType].Amount -= vo.Amount;
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.CurrencyType);
				return true;
			}
			else if (_map.ContainsKey(vo.CurrencyType) &&
					 _map[vo.CurrencyType].Amount + _map[vo.CurrencyType].PurchasedAmount >= vo.Amount)
			{
				// Mixed payment: with 3 free and 10 purchased, withdrawing 5 leaves 0 free and 10
				// - (5 - 3) = 8 purchased.
				var amountOfFree = _map[vo.CurrencyType].Amount;
				_map[vo.CurrencyType].Amount = 0;
				_map[vo.CurrencyType].PurchasedAmount -= vo.Amount - amountOfFree;
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.CurrencyType);
				return true;
			}
			else if (_map.ContainsKey(vo.CurrencyType) &&
					 _map[vo.CurrencyType].PurchasedAmount >= vo.Amount)
			{
				_map[vo.CurrencyType].PurchasedAmount -= vo.Amount;
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.CurrencyType);
				return true;
			}

			// During a level a shortfall fails silently; currencies other than Coin and Bullet
			// never raise NotEnough.
			if (gameModel.LevelRunning)
			{
				return false;
			}

			if (vo.CurrencyType == CurrencyType.Coin)
			{
				dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Coin);
			}
			else if (vo.CurrencyType == CurrencyType.Bullet)
			{
				dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Bullet);
			}

			return false;
		}

		public bool HasEnough(CurrencyVo vo)
		{
			if (_map.ContainsKey(vo.CurrencyType) &&
				_map[vo.CurrencyType].Amount + _map[vo.CurrencyType].PurchasedAmount >= vo.Amount)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Clears only the index; the player's wallet list keeps its entries.
		/// </summary>
		public void Reset()
		{
			_map.Clear();
		}
	}
}
