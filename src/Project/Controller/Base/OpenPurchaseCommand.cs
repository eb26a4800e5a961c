/*
 * Opens one of two shop panels according to the PurchaseType carried by the event. Before opening,
 * it dispatches DisableTrooper and records that type on the game model as the recommended
 * currency.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class OpenPurchaseCommand : EventCommand
    {
        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
            // Only a non-null payload overwrites RecomendedCurrencyType.
            if (evt.data != null)
            {
                gameModel.RecomendedCurrencyType = (PurchaseType)evt.data;
            }

            // Bullet opens the bullet shop and Coin opens the coin shop on layer index 1.
            // RemoveAll false keeps the panels already open, and any other PurchaseType opens
            // nothing.
            if ((PurchaseType)evt.data == PurchaseType.Bullet)
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
                {
                    Name = "BulletShopScreen",
                    RemoveAll = false
                });
            }
            if ((PurchaseType)evt.data == PurchaseType.Coin)
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
                {
                    Name = "CoinShopScreen",
                    RemoveAll = false,
                    LayerIndex = 1
                });
            }
        }
    }
}
