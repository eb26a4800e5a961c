/*
 * Declares a quest handler that receives its QuestData and an event dispatcher through Init.
 * Activate and the On notifications take no quest data of their own, so an implementation has that
 * data only once Init has run.
 */
using Assets.Scripts.Project.Model;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public interface IQuestProcessor
    {
        void Init(QuestData data, IEventDispatcher dispatcher);

        void Activate();

        void OnObjectDestroyed(string id);
        void OnItemCollected(string id);
        void OnTrooperDead(string key);
        void OnEnemyDead(string id);
        void OnInteractionTrigger(string id);
        /// <summary>
        /// Unlike the other notifications, OnEnemyBorn takes a count rather than an id, and
        /// OnTimeStart takes a float time.
        /// </summary>
        void OnEnemyBorn(int count);
        void OnDestroyObjectBorn(string id);
        void OnHostageRescued(string id);
        void OnArrivedAtLocation(string id);
        void OnTimeout();
        void OnRoadClear();
        void OnTimeStart(float time);
    }
}
