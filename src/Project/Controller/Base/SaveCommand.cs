/*
 * Persists the current player model through the save service; the format and storage location are
 * left to ISaveService.
 */
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Save;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class SaveCommand : EventCommand
    {
        [Inject]
        public ISaveService saveService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            saveService.SaveGame(playerModel);
        }
    }
}
