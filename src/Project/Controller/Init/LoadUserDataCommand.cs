/*
 * Reads the saved player data through the save service and copies it into the injected player
 * model, then dispatches InitGame. Execute gives the service a freshly reset PlayerModel as
 * template, listens for SaveEvent.DataReady, starts the load and retains the command. OnDataReady
 * removes the listener, copies five sections across, dispatches InitGame and releases.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Save;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Controller.Init
{
    public class LoadUserDataCommand : EventCommand
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ISaveService saveService { get; set; }

        public override void Execute()
        {
            // This local PlayerModel serves only as the template and is separate from the injected
            // playerModel. That object is not replaced; OnDataReady overwrites its sections one by
            // one.
            var playerModel = new PlayerModel();
            playerModel.Reset();

            saveService.SetTemplate(playerModel);

            dispatcher.AddListener(SaveEvent.DataReady, OnDataReady);
            saveService.LoadData();
        
            Retain();
        }

        private void OnDataReady(IEvent payload)
        {
            dispatcher.RemoveListener(SaveEvent.DataReady, OnDataReady);

            var savedModel = saveService.GetData<IPlayerModel>();
            this.playerModel.Settings = savedModel.Settings;
            this.playerModel.ExtraSettings = savedModel.ExtraSettings;
            this.playerModel.Player = savedModel.Player;
            this.playerModel.Stats = savedModel.Stats;
            this.playerModel.User = savedModel.User;

            dispatcher.Dispatch(SystemEvent.InitGame);

            Release();
        }
    }
}
