/*
 * Starts an endless-mode level. It clears the game model, tracks a start event with the level id
 * and loads the level scene into the background scene layer. The command stays retained until the
 * scene callback releases it. It then copies the player's grenade and missile balances from the
 * wallet into the game model.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLoadLevelCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set;}

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set;}

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // Reset runs before the counts at the end are set, so the values assigned there are
            // the ones left in the model.
            gameModel.Reset();

            trackingService.Event("Infinite", "Start", infiniteLevelModel.CurrentLevel.Id.ToString());
            // Scene name is "infinite" plus the level id, e.g. id 3 loads "infinite3".
            // The sequence waits for the scene, so InfiniteLevelLoadedCommand runs once the level is in.
            Retain();
            sceneModel.LoadScene("infinite" + infiniteLevelModel.CurrentLevel.Id, SceneLayer.Background, layer => Release(), true);

            // Balances are cast to int and are set right after the load is requested, without
            // waiting for the scene callback.
            gameModel.GrenadeCount = (int)walletModel.GetBalance(CurrencyType.Grenade);
            gameModel.MissileCount = (int)walletModel.GetBalance(CurrencyType.Missile);
        }

    }
}
