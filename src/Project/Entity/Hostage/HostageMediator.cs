/*
 * Connects one Hostage view to the rest of the game. Dead and Rescued events raised on the view's
 * own dispatcher are passed on as global events, Dead as HostageManagerEvent.Dead and Rescued as
 * GamePlayEvent.Rescued with the hostage's Id. Global events drive the hostage in return: a
 * finished rescue interaction calls Rescue, a timeout speeds it up, and an arrow request gets back
 * this transform. The hostage's suit is set from its Type when the mediator registers.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageMediator : EventMediator
    {
        [Inject]
        public Hostage view { get; set; }
        
        [Inject]
        public ITrooperModel trooperModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HostageEvent.Dead, OnDead);
            view.dispatcher.AddListener(HostageEvent.Rescued, OnRescued);
            dispatcher.AddListener(GamePlayEvent.ArrowHostage, OnArrowHostage);
            dispatcher.AddListener(GamePlayEvent.InteractionCompleted, OnHostageRescuing);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            // The suit data is looked up in the trooper model by the hostage's Type, once, when
            // the mediator registers.
            view.SetSuit(trooperModel.GetCivilData(view.Type)); 
        }
        private void OnHostageRescuing(IEvent payload)
        {
            // The payload data is cast to a string. Both the "Rescue" and the "IntroRescue"
            // interaction rescue the hostage. The IsRescued check means a hostage that is already
            // rescued ignores any later interaction.
            if (!view.IsRescued && (string)payload.data == "Rescue" )
            {
                view.Rescue();
            }
            else if (!view.IsRescued && (string)payload.data == "IntroRescue" )
            {
                view.Rescue();
            }
        }

        private void OnTimeOut()
        {
            // The timeout raises both the move behaviour's speed and the agent speed to 8, so the
            // hostage moves faster from then on.
            view.MoveBehaviour.SpeedUp(8);
            view.AgentSpeed = 8;
        }

        public void OnArrowHostage(IEvent payload)
        {
            // Sends this hostage's transform so that the arrow can point at it.
            dispatcher.Dispatch(GamePlayEvent.ArrowLookTransform, transform);
        }

        public void OnRescued(IEvent payload)
        {
            // The view's Id travels with the event so listeners can tell which hostage was
            // rescued.
            dispatcher.Dispatch(GamePlayEvent.Rescued, view.Id);
        }

        private void OnDead()
        {
            dispatcher.Dispatch(HostageManagerEvent.Dead);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(HostageEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(HostageEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(GamePlayEvent.ArrowHostage, OnArrowHostage);
            dispatcher.RemoveListener(GamePlayEvent.InteractionCompleted, OnHostageRescuing);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
        }
    }
}
