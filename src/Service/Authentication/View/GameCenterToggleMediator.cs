/*
 * Mediator for GameCenterToggleView that receives the view by injection but registers no
 * listeners.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Service.Authentication.View
{


    public class GameCenterToggleMediator : EventMediator
    {
        [Inject]
        public GameCenterToggleView view { get; set; }

  
    }
}
