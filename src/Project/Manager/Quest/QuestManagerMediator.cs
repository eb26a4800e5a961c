/*
 * Runs a level's quests in order. On register it builds one processor per quest of the current
 * level, sorted by MetaOrder, then forwards gameplay and trooper events to the active processor.
 * The first quest starts when the team is created or, if a forwarded event arrives first, on that
 * event. Each QuestEvent.Completed waits three seconds and activates the next processor. After the
 * last one, the mediator stops forwarding enemy deaths and dispatches ReachedToExtractionPoint.
 * _processors and _activeIndex are the state every handler reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest.Processors;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestManagerMediator : EventMediator
    {
        [Inject]
        public QuestManager view { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Processors in MetaOrder. A quest whose processor type was not found is left out, so
        /// later positions can differ from MetaOrder - 1.
        /// </summary>
        private List<IQuestProcessor> _processors;

        /// <summary>
        /// Index of the active processor; -1 until the first quest starts.
        /// </summary>
        private int _activeIndex;

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.Rescued, OnRescued);
            dispatcher.AddListener(GamePlayEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(GamePlayEvent.EnemyCount, OnEnemyCount);
            dispatcher.AddListener(GamePlayEvent.DestroyedObject, OnDestroyedObject);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.AddListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.AddListener(GamePlayEvent.DestroyObjectBorn, OnDestroyObjectBorn);
            dispatcher.AddListener(GamePlayEvent.RoadClear, OnRoadClear);
            dispatcher.AddListener(GamePlayEvent.InteractionCompleted, OnRepair);
            // The timer event comes from the view's own dispatcher, not the shared one.
            view.dispatcher.AddListener(QuestManagerEvent.StartTimer, OnStartTimer);

            Initialize();
        }

        void OnTeamCreated()
        {
            // One-shot: removed on the first team creation. It starts the first quest only if no
            // forwarded event has already started it through CheckIndex.
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            if (_activeIndex == -1)
            {
                NextQuest();
            }
        }

        private void Initialize()
        {
            dispatcher.AddListener(QuestEvent.Completed, OnCompleted);
            _processors = new List<IQuestProcessor>();
            // Ascending by MetaOrder: orders 2, 1, 3 become 1, 2, 3. List.Sort is not stable, so
            // quests with equal orders may swap.
            var qList = missionModel.CurrentLevel.QuestList.OfType<QuestVo>().ToList();
            qList.Sort((vo, purchaseVo) => // Sorting by order
            {
                if (vo.MetaOrder < purchaseVo.MetaOrder) return -1;
                if (vo.MetaOrder > purchaseVo.MetaOrder) return 1;
                return 0;
            });

            foreach (var questVo in qList)
            {
                // Finds the processor class by name: a QuestType of Destroy resolves to
                // DestroyProcessor in the Processors namespace. Without an assembly name,
                // Type.GetType searches only the calling assembly and mscorlib.
                var name = $"Assets.Scripts.Project.Manager.Quest.Processors.{questVo.QuestType}Processor";
                var type = Type.GetType(name);
                if (type != null)
                {
                    var obj = (IQuestProcessor) Activator.CreateInstance(type);
                    // MetaOrder counts from one and QuestObjects from zero, so MetaOrder 1 uses
                    // QuestObjects[0]. If the view has fewer entries, the processor gets null
                    // scene objects.
                    var index = questVo.MetaOrder -1;
                    QuestObjects data = null;
                    if (view.QuestObjects.Length > index)
                    {
                        data = view.QuestObjects[index];
                    }
                    obj.Init(new QuestData(questVo, data), dispatcher);
                    _processors.Add(obj);
                }
                else
                {
                    // A quest with no matching processor is skipped with a warning and never runs.
                    Debug.LogWarning(name + " not found.");
                }
            }

            _activeIndex = -1;
        }

        private void OnCompleted(IEvent payload)
        {
            // The delay uses scaled time, so a game paused with timeScale zero holds back the next
            // quest.
            StartCoroutine(NextQuestInner());
        }

        private IEnumerator NextQuestInner()
        {
            yield return new WaitForSeconds(3.0f);
            NextQuest();
        }

        private void NextQuest()
        {
            // Advances while a later processor exists. With 3 processors the index goes -1, 0, 1,
            // 2, and a completion at 2 ends the level.
            if (_processors.Count - 1 > _activeIndex)
            {
                _activeIndex++;
                _processors[_activeIndex].Activate();
            }
            else
            {
                // Only enemy deaths stop being forwarded here; the other handlers stay registered.
                dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
                dispatcher.Dispatch(GamePlayEvent.ReachedToExtractionPoint);
            }
        }

        private void OnDestroyObjectBorn(IEvent payload)
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnDestroyObjectBorn((string)payload.data);
        }

        /// <summary>
        /// Returns true, so the caller drops the event, when _activeIndex is past the list.
        /// Otherwise, if no quest has started, it starts the first one so the event reaches it, and
        /// returns false.
        /// </summary>
        private bool CheckIndex()
        {
            if (_processors.Count <= _activeIndex)
            {
                return true;
            }

            if (_activeIndex == -1)
            {
                NextQuest();
            }

            return false;
        }

        private void OnEnemyDied(IEvent payload)
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnEnemyDead((string)payload.data);
        }

        private void OnEnemyCount(IEvent payload)
        {
            if(CheckIndex()) return;
            // EnemyCount carries an int, unlike the string ids the other handlers cast.
            _processors[_activeIndex].OnEnemyBorn((int)payload.data);
        }
        private void OnRoadClear()
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnRoadClear();
        }

        private void OnEnteredTrooper(IEvent payload)
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnArrivedAtLocation((string)payload.data);
        }

        private void OnRescued(IEvent payload)
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnHostageRescued((string)payload.data);
        }

        private void OnRepair(IEvent payload)
        {
            if(CheckIndex()) return;
            // InteractionCompleted is forwarded as OnInteractionTrigger, which the Repair, GoTo
            // and Rescue quests handle.
            _processors[_activeIndex].OnInteractionTrigger((string)payload.data);
        }

        private void OnTimeOut()
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnTimeout();
        }

        private void OnDestroyedObject(IEvent payload)
        {
            if(CheckIndex()) return;
            _processors[_activeIndex].OnObjectDestroyed((string)payload.data);
        }

        private void OnItemCollected(IEvent payload)
        {
            if(CheckIndex()) return;
            var data = (CollectData)payload.data;
            _processors[_activeIndex].OnItemCollected(data.Id);
        }

        private void OnStartTimer(IEvent payload)
        {
            if(CheckIndex()) return;
            // Passes the view's configured Time, not the event payload.
            _processors[_activeIndex].OnTimeStart(view.Time);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.RemoveListener(GamePlayEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(GamePlayEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(GamePlayEvent.EnemyCount, OnEnemyCount);
            dispatcher.RemoveListener(GamePlayEvent.DestroyedObject, OnDestroyedObject);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.RemoveListener(GamePlayEvent.DestroyObjectBorn, OnDestroyObjectBorn);
            dispatcher.RemoveListener(GamePlayEvent.RoadClear, OnRoadClear);
            dispatcher.RemoveListener(GamePlayEvent.InteractionCompleted, OnRepair);
            view.dispatcher.RemoveListener(QuestManagerEvent.StartTimer, OnStartTimer);
        }
    }
}
