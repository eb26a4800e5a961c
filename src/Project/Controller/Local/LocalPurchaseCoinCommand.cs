/*
 * Credits the wallet with the reward of the product that the purchase service reports as
 * purchased, then asks for the game to be saved.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalPurchaseCoinCommand : EventCommand
    {
        #region Models 

        [Inject]
        public IPurchaseModel purchaseModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }

        #endregion Models 

        #region Services

        [Inject]
        public IPurchaseService purchseService { get; set; }
      
        #endregion Services

        public override void Execute()
        {
            // The purchased product's definition id is used to look up the product in the purchase
            // model, and its reward's currency type and amount are added as they are.
            var product = purchaseModel.GetById(purchseService.GetPurchasedProduct().definition.id);
            walletModel.Add(product.Reward.CurrencyType, product.Reward.Amount);
            // Saving is dispatched after the wallet change, so the saved state includes the
            // credit.
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
        }
    }
}
