/*
 * Connects a gameplay dragger view to the rest of the game. View events are sent on as game-wide
 * events (grenade throw, air strike, ammunition), drag start and end toggle
 * gameModel.DraggerRunning, and UpdateUiDragger copies the matching grenade or missile count into
 * the view's Count.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using CodeStage.AntiCheat.ObscuredTypes;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Hud
{
    public class GameplayUiDraggerMediator : EventMediator
    {
        [Inject] public IGameplayUiDragger view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(GameplayDragEvent.ThrowGrenade, OnThrowGrenade);
            view.dispatcher.AddListener(GameplayDragEvent.ThrowMissile, OnThrowMissile);
            view.dispatcher.AddListener(GameplayDragEvent.TrooperStopping, OnTrooperStopping);
            view.dispatcher.AddListener(GameplayDragEvent.OpenMap, OnOpenMap);
            view.dispatcher.AddListener(GameplayDragEvent.TrooperMoveActive, OnTrooperMoveActive);
            dispatcher.AddListener(GamePlayEvent.UpdateUiDragger, OnUpdateUiDragger);
            // The camera must be set before a drag ends, because the view's OnEndDrag builds its
            // ray from it; the count is pulled once here and then on each UpdateUiDragger.
            view.Camera = LevelCamera.main;
            OnUpdateUiDragger();
        }

        private void OnOpenMap (IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.Ammunition);
        }

        private void OnUpdateUiDragger()
        {
            // Only grenade and missile views are synced; other types keep whatever Count they
            // already had.
            if (view.Type == GameplayDragType.Grenade)
            {
                view.Count = gameModel.GrenadeCount;
            }
            else if (view.Type == GameplayDragType.Missile)
            {
                view.Count = gameModel.MissileCount;
            }
        }

        /// <summary>
        /// DraggerRunning stays true from the start of a drag until the view reports
        /// TrooperMoveActive.
        /// </summary>
        private void OnTrooperMoveActive()
        {
            gameModel.DraggerRunning = false;
        }


        private void OnTrooperStopping()
        {
            gameModel.DraggerRunning = true;
        }

        private void OnThrowMissile(IEvent payload)
        {
            // The payload is passed on unchanged, so the air strike receives whatever data the
            // view attached.
            dispatcher.Dispatch(GamePlayEvent.AirStrike, payload.data);
        }

        private void OnThrowGrenade(IEvent payload)
        {
            dispatcher.Dispatch(TrooperEvent.ThrowGrenade, payload.data);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(GameplayDragEvent.OpenMap, OnOpenMap);
            view.dispatcher.RemoveListener(GameplayDragEvent.ThrowGrenade, OnThrowGrenade);
            view.dispatcher.RemoveListener(GameplayDragEvent.TrooperStopping, OnTrooperStopping);
            view.dispatcher.RemoveListener(GameplayDragEvent.TrooperMoveActive, OnTrooperMoveActive);
            view.dispatcher.RemoveListener(GameplayDragEvent.ThrowMissile, OnThrowMissile);
            dispatcher.RemoveListener(GamePlayEvent.UpdateUiDragger, OnUpdateUiDragger);
        }
    }
}
