/*
 * Brings the wallet's grenade and missile balances into line with the counts held by the game
 * model. After Execute, each wallet balance equals the matching game-model count cast to int.
 * Grenades are handled before missiles, and each type is reconciled on its own: the current
 * balance is read, then only the difference is withdrawn or added.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class CalculateThrowablesCommand : EventCommand
    {
        #region Models 

        [Inject]
        public IGameModel gameModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }

        #endregion Models

        public override void Execute()
        {            
            CalculateGranade();
            CalculateMissile();
        }

        private void CalculateMissile()
        {
            int missileBalance = walletModel.GetBalance(CurrencyType.Missile);
            // count is the absolute gap between wallet and model. For example, a balance of 5
            // against a model count of 3 gives 2, which the branch below withdraws; a balance of 1
            // against 4 gives 3, which is added. Equal values change nothing.
            int count = UnityEngine.Mathf.Abs(missileBalance - (int)gameModel.MissileCount);
           
            if (missileBalance > (int)gameModel.MissileCount)
            {
                walletModel.Withdraw(new CurrencyVo(CurrencyType.Missile, count));
            }
            else if(missileBalance < (int)gameModel.MissileCount)
            {
                walletModel.Add(CurrencyType.Missile, count);
            }
        }

        private void CalculateGranade()
        {
            int granadeBalance = walletModel.GetBalance(CurrencyType.Grenade);
            // Works the same way as the missile case: the sign of balance minus model count picks
            // withdraw or add, and count is always the non-negative size of that gap.
            int count = UnityEngine.Mathf.Abs(granadeBalance - (int)gameModel.GrenadeCount);
            if (granadeBalance > (int)gameModel.GrenadeCount)
            {
                walletModel.Withdraw(new CurrencyVo(CurrencyType.Grenade,  count));
            }else if(granadeBalance< (int)gameModel.GrenadeCount)
            {
                walletModel.Add(CurrencyType.Grenade,  count);
            }
        }

    }
}
