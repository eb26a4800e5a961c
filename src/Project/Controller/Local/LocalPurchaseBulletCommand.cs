/*
 * Offline purchase from the purchase catalogue. It looks up the entry by the id in the event data
 * and tries to withdraw its price in coins from the wallet model. On success it credits the
 * entry's reward currency; otherwise it opens the coin shop.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalPurchaseBulletCommand : EventCommand
    {
        //Model
        [Inject]
        public ITeamModel teamModel { get; set; }

        //Services
        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        private string _bulletId;

        public override void Execute()
        {
            _bulletId = (string)evt.data;
            var purchaseVo = purchaseModel.GetById(_bulletId);
            var withdrawCurrencyVo = new CurrencyVo();
            // The price is always charged in coins, and the int cast drops any fractional part the
            // price may have.
            withdrawCurrencyVo.Amount = (int)purchaseVo.Price;
            withdrawCurrencyVo.CurrencyType = Project.Enums.CurrencyType.Coin;

            // The reward is credited only when Withdraw reports success. Otherwise the wallet is
            // left unchanged by this command.
            if (walletModel.Withdraw(withdrawCurrencyVo))
            {
                var addCurrencyVo = purchaseVo.Reward;
                walletModel.Add(addCurrencyVo.CurrencyType, addCurrencyVo.Amount);
            }
            else
            {
                // RemoveAll false keeps the current panels open, and LayerIndex 1 places the coin
                // shop on layer 1.
                dispatcher.Dispatch(Core.Manager.Screen.ScreenEvent.OpenPanel, new Core.Manager.Screen.PanelVo { Name = "CoinShopScreen", RemoveAll = false, LayerIndex = 1 });
            }
        }
    }
}
