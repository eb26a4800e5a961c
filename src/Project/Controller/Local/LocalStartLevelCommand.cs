/*
 * Starts a level locally without sending a request. It saves the game, dispatches
 * LevelStartSuccess itself, and then asks for the current mission level's environment to be
 * loaded. The injected backend service and wallet model are not used in Execute.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalStartLevelCommand : EventCommand
    {
        #region Models 

        [Inject]
        public IMissionModel missionModel { get; set; }
        #endregion Models

        #region Services 
        [Inject]
        public IBackendService backendService { get; set; }
        #endregion services

        #region View Models 
        [Inject]
        public IWalletModel walletModel { get; set; }

        #endregion View Models
        public override void Execute()
        {
            // Listeners see these three events in this order: save first, then the success event,
            // then the load request with missionModel.CurrentLevel.EnvironmentType as its data.
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(ServerResponseEvent.LevelStartSuccess);
            dispatcher.Dispatch(GamePlayEvent.LoadLevel, missionModel.CurrentLevel.EnvironmentType);
        }
    }
}
