/*
 * Offline grenade pickup: dispatches ItemCollected with a grenade CollectData right away and makes
 * no backend request.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalCollectGrenadeCommand : EventCommand
    {
        //Services
        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            var collectData = new CollectData
            {
                Type = CollectibleType.Grenade,
                Id = string.Empty,
            };

            dispatcher.Dispatch(GamePlayEvent.ItemCollected, collectData);
        }
    }
}
