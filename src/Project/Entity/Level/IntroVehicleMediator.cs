/*
 * Relays the intro helicopter view's events. Getting off asks for the team to be created and
 * gameplay audio to start. Activating input enables player input and marks the level camera as
 * ready in the game model. A global Skip request makes the view end the intro at once.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using CodeStage.AntiCheat.ObscuredTypes;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class IntroVehicleMediator : EventMediator
    {
        [Inject]
        public IntroVehicleView view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }


        public override void OnRegister()
        {
            view.dispatcher.AddListener(IntroVehicleEvent.GetOff, OnGetOff);
            view.dispatcher.AddListener(IntroVehicleEvent.ActivateInput, OnActivateInput);

            // Skip comes from the global dispatcher, unlike the two view events above, so OnRemove
            // must remove it from dispatcher rather than view.dispatcher.
            dispatcher.AddListener(GamePlayEvent.Skip, OnSkip);
        }

        private void OnSkip()
        {
            view.Skip();
        }

        private void OnActivateInput(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
            gameModel.LevelCameraReady = true;
        }

        private void OnGetOff(IEvent payload)
        {
            dispatcher.Dispatch(TrooperEvent.CreateTeam);
            dispatcher.Dispatch(AudioEvent.StartGameplay);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.Skip, OnSkip);
            view.dispatcher.RemoveListener(IntroVehicleEvent.GetOff, OnGetOff);
            view.dispatcher.RemoveListener(IntroVehicleEvent.ActivateInput, OnActivateInput);
        }
    }
}
