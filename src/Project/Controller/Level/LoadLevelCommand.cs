/*
 * Starts a mission level. It clears the game model, tracks a start event with the level id and
 * loads the level scene into the background scene layer. The command is held until the scene
 * callback releases it. It then copies the grenade and missile balances from the wallet into the
 * game model.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadLevelCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set;}

        [Inject]
        public IMissionModel missionModel { get; set;}

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // Reset comes before the counts below are assigned, so those values are the ones left
            // in the model.
            gameModel.Reset();

            trackingService.Event("Level", "Start", missionModel.CurrentLevel.Id.ToString());
            // Scene name is "level" plus the id, e.g. id 7 loads "level7".
            // The sequence waits for the scene, so LevelLoadedCommand runs once the level is in.
            Retain();
            sceneModel.LoadScene("level" + missionModel.CurrentLevel.Id, SceneLayer.Background, layer => Release(), true);

            // Balances are cast to int and set as soon as the load is requested, not when the
            // scene callback fires.
            gameModel.GrenadeCount = (int)walletModel.GetBalance(CurrencyType.Grenade);
            gameModel.MissileCount = (int)walletModel.GetBalance(CurrencyType.Missile);
        }

    }
}
