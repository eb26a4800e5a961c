/*
 * Base class for quest processors. Init stores the quest data and the dispatcher, creates one
 * reusable QuestMessage, calls the subclass Init hook, then sets ArrivedLocationId to "null".
 * Protected helpers turn quest actions into dispatcher events, such as arrows, messages,
 * cinematics, location triggers and interaction triggers, so subclasses only decide when to call
 * them. The location and interaction helpers send whatever ArrivedLocationId or
 * InteractionTriggerId holds at the moment of the call, so subclasses assign the id just before
 * each call. Every game callback is an empty virtual method that subclasses override as needed.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public abstract class AbstractQuestProcessor : IQuestProcessor
    {
        protected QuestData Data;
        protected IEventDispatcher Dispatcher;
        /// <summary>
        /// A single instance is reused: each ShowMessage overwrites its fields and dispatches the
        /// same object again, so a listener that keeps a reference sees later messages.
        /// </summary>
        private QuestMessage _questMessage;

        protected string ArrivedLocationId;
        protected string InteractionTriggerId;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        protected GameObject contextView
        {
            get;
            set;
        }

        public void Init(QuestData data, IEventDispatcher dispatcher)
        {
            Data = data;
            Dispatcher = dispatcher;

            _questMessage = new QuestMessage();

            // The subclass hook runs before ArrivedLocationId is set to "null", so any location id
            // it assigns is overwritten.
            Init();

            ArrivedLocationId = "null";
        }

        protected void ShowArrowByTargetIndex(int index)
        {
            // Out-of-range or empty target lists hide the arrow instead of throwing; with 2
            // targets, index 2 or -1 hides it.
            if (index >= Data.Objetcs.Targets.Length || Data.Objetcs.Targets.Length == 0 || index < 0)
            {
                HideArrow();

                return;
            }

            // An empty slot in the target array is also treated as no target.
            if (Data.Objetcs.Targets[index] == null)
            {
                HideArrow();

                return;
            }

           Transform target = Data.Objetcs.Targets[index];

            Dispatcher.Dispatch(GamePlayEvent.ShowArrow, target);
        }

        protected void HideArrow()
        {
            Dispatcher.Dispatch(GamePlayEvent.HideArrow);
        }

        protected void ShowMessage(string key, bool isCompleted, float duration = 2.0f)
        {
            _questMessage.Message = key;
            _questMessage.IsCompleted = isCompleted;
            _questMessage.Duration = duration;

            Dispatcher.Dispatch(GamePlayEvent.ShowQuestMessage, _questMessage);
        }

        protected void EnableCinematic()
        {
            Dispatcher.Dispatch(GamePlayEvent.EnebleCinematic);
        }

        protected void DisableCinematic()
        {
            Dispatcher.Dispatch(GamePlayEvent.DisableCinematic);
        }

        protected void EnableArrivedAtLocation()
        {
            Dispatcher.Dispatch(GamePlayEvent.EnebleArrivedLocation, ArrivedLocationId);
        }

        protected void DisableArrivedAtLocation()
        {
            Dispatcher.Dispatch(GamePlayEvent.DisableArrivedLocation, ArrivedLocationId);
        }

        /// <summary>
        /// Both interaction-trigger events send InteractionTriggerId.
        /// </summary>
        protected void EnableInteractionTrigger()
        {
            Dispatcher.Dispatch(GamePlayEvent.EnebleInteractionTrigger, InteractionTriggerId);
        }

        protected void DisableInteractionTrigger()
        {
            Dispatcher.Dispatch(GamePlayEvent.DisableInteractionTrigger, InteractionTriggerId);
        }

        protected virtual void Init()
        {
        }

        public virtual void Activate()
        {
        }

        public virtual void OnObjectDestroyed(string id)
        {
        }

        public virtual void OnItemCollected(string id)
        {
        }

        public virtual void OnTrooperDead(string key)
        {
        }

        public virtual void OnEnemyDead(string id)
        {
        }

        public virtual void OnHostageRescued(string id)
        {
        }

        public virtual void OnArrivedAtLocation(string id)
        {
        }

        public virtual void OnInteractionTrigger(string id)
        {
        }

        public virtual void OnTimeout()
        {
        }

        public virtual void OnDestroyObjectBorn(string id)
        {
        }

        public virtual void OnTimeStart(float time)
        {
        }

        public virtual void OnRoadClear()
        {
        }

        public virtual void OnEnemyBorn(int count)
        {
        }
    }
}
