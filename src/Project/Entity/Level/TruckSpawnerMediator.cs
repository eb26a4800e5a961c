/*
 * Gives the truck spawner the current infinite level's spawn interval. For each
 * GamePlayEvent.DestroyedObject, it asks the spawner to reset the truck whose Id matches the
 * event's string payload.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.InfiniteLevel;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class TruckSpawnerMediator : EventMediator
    {
        [Inject] public TruckSpawner view { get; set; }
        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.DestroyedObject, OnDestroyObject);
            // This only changes the timer if it runs before the view's Start copies
            // TruckSpawnTime.
            view.TruckSpawnTime = infiniteLevelModel.GetCurrentLevelTruckSpawnTimeCount();
        }

        private void OnDestroyObject(IEvent payload)
        {
            view.ResetTruckById((string)payload.data);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.DestroyedObject, OnDestroyObject);
        }
    }
}
