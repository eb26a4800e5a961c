/*
 * Turns the debug panel's buttons into game-wide effects: forcing a level fail, finishing a level
 * with a chosen star rating, killing the player's trooper, or asking the backend to unlock every
 * level. OnRegister hooks four view events to private handlers, and OnRemove unhooks the same
 * four. Success goes through a star-picker panel whose callbacks fill the result model and then
 * call SendSuccess. Fail and success both end by dispatching game-play events and destroying this
 * panel's GameObject. Unlock-all is asynchronous, and the backend callback closes the loading
 * panel the request opened.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.View.DebugStarPanel;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class DebugScreenMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public DebugScreenView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }
        
        [Inject]
        public IBackendService backendService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(DebugScreenEvent.Fail, OnFail);
            view.dispatcher.AddListener(DebugScreenEvent.Success, OnSuccess);
            view.dispatcher.AddListener(DebugScreenEvent.UnlockAll, OnUnlockAll);
            view.dispatcher.AddListener(DebugScreenEvent.Die, OnDie);
        }

        /// <summary>
        /// Looks up the trooper by its spawned clone name and tries a second clone name if the
        /// first is absent. When neither exists, the debug panel is destroyed and the time scale is
        /// set back to normal speed.
        /// </summary>
        private void OnDie(IEvent payload)
        {
            var trooper = GameObject.Find("Trooper(Clone)");
            if (trooper == null)
                trooper = GameObject.Find("TrooperJK(Clone)");

            if (trooper == null)
            {
                Destroy(gameObject);
                Time.timeScale = 1f;
                return;
            }

            var damageTaker = trooper.GetComponent<Behaviour.DamageTaker>();
            // Deals ten times the trooper's initial health, so an initial health of 100 gives 1000
            // damage.
            damageTaker.Damage(damageTaker._initialHealth * 10, false);
            // Renaming this trooper takes it out of the name lookup, so the recursive call below
            // moves on to the next matching trooper. The recursion ends only once no trooper is
            // found.
            trooper.gameObject.name = "sdsds";
            OnDie(null);
        }

        private void OnUnlockAll(IEvent payload)
        {
            // Opens the loading panel before the request; OnUnlockedAll closes it when the backend
            // answers.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);
            var requestVo = new RequestVo();
            requestVo.SetData(string.Empty);
            requestVo.Command = "level/unlockall";
            requestVo.Type = RequestType.POST.ToString();
            // The callback is attached before Request is called so that the reply is routed to
            // OnUnlockedAll.
            requestVo.Callback += OnUnlockedAll;
            backendService.Request(requestVo);
        }

        private void OnUnlockedAll(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            // The app restarts only when the response's success flag is set; otherwise the loading
            // panel is just closed.
            if (vo.Response.success)
                dispatcher.Dispatch(GamePlayEvent.RestartApp);
        }

        /// <summary>
        /// Shared by all three star callbacks. It fills the result model's quest count and the game
        /// model's medal data from the live scene, then dispatches the completion sequence and
        /// removes the debug panel.
        /// </summary>
        private void SendSuccess()
        {
            // RESULT MODEL DATA CREATED 
            var levelId = missionModel.CurrentLevel.Id;
            // QuestCompleted is set to the full number of quests defined for the current level.
            resultModel.QuestCompleted = missionModel.GetLevelById(levelId).QuestList.Length;

            // MEDAL COUNT AND INDEX PASS TO GAMEMODEL
            var collectibles = GameObject.Find("CollectibleManager");
            // Walks the direct children of the scene object named CollectibleManager; a child
            // without a Collectible component is skipped.
            foreach (Transform child in collectibles.transform)
            {
                var cons = child.GetComponent<Collectible>();
                if (cons != null && cons.Type == CollectibleType.Medal)
                {
                    // Each medal has a one-in-two chance to count, because the int overload of
                    // Random.Range excludes its upper bound and returns only 0 or 1.
                    if (Random.Range(0, 2) == 0)
                    {
                        var index = cons.transform.GetSiblingIndex();
                        // Medals are identified by sibling index, and an index already in
                        // MedalIndexList is not counted again, so MedalCount grows only with new
                        // additions to the list.
                        if (!gameModel.MedalIndexList.Contains(index))
                        {
                            gameModel.MedalCount++;
                            gameModel.MedalIndexList.Add(index);
                        }
                    }
                }
            }

            // The time scale is reset and the timer stopped before the HUD opens and
            // LevelCompleted fires; the panel is destroyed last.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(GamePlayEvent.StopTimer);
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "HudScreen"});
            dispatcher.Dispatch(GamePlayEvent.LevelCompleted);
            Destroy(gameObject);
        }

        private void OnSuccess(IEvent payload)
        {
            var levelId = missionModel.CurrentLevel.Id;

            // Each star callback writes civilian and enemy death counts to the result model and
            // then calls SendSuccess; cancel does nothing.
            var starPanelVo = new DebugStarPanelVo
            {
                OnCancel = delegate { return; },
                OnOneStar = delegate
                {
                    // One star: every civilian of the level is recorded as dead.
                    resultModel.CivilDead = missionModel.GetLevelById(levelId).CivilCount;
                    // Enemy deaths are a random int from 0 to 9.
                    resultModel.EnemyDead = Random.Range(0, 10);
                    SendSuccess();
                },
                OnTwoStar = delegate
                {
                    // Two stars: a third of the civilians, truncated, so a CivilCount of 10 gives
                    // 3.3 and records 3.
                    resultModel.CivilDead = (int) (missionModel.GetLevelById(levelId).CivilCount * .33f);
                    resultModel.EnemyDead = Random.Range(0, 10);
                    SendSuccess();
                },
                OnThreeStar = delegate
                {
                    // Three stars: CivilDead is not set here, so whatever value the result model
                    // already holds is kept.
                    resultModel.EnemyDead = Random.Range(0, 10);
                    SendSuccess();
                }
            };
            dispatcher.Dispatch(ScreenEvent.OpenPanel, starPanelVo);
        }

        private void OnFail(IEvent payload)
        {
            // TeamCount is zeroed before Failed is dispatched, so the model already holds no team
            // when that event fires.
            gameModel.TeamCount = 0;
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "HudScreen"});
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            dispatcher.Dispatch(GamePlayEvent.Failed);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(DebugScreenEvent.Fail, OnFail);
            view.dispatcher.RemoveListener(DebugScreenEvent.Success, OnSuccess);
            view.dispatcher.RemoveListener(DebugScreenEvent.UnlockAll, OnUnlockAll);
            view.dispatcher.RemoveListener(DebugScreenEvent.Die, OnDie);
        }
    }
}
