/*
 * Prepares the lobby by showing the loading screen, saving the game first when the player is new,
 * and then opening the lobby panel. New users get one SaveGame dispatch; returning users go
 * straight to the lobby screen.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using UnityEngine;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class InitializeLobbyCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        //Model
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });

            // SaveGame is dispatched only when playerModel marks the player as new, and before the
            // lobby panel opens.
            if(playerModel.IsNewUser)
            {
                dispatcher.Dispatch(BaseGameEvent.SaveGame);
            }
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LobbyScreen" });
        }

    }

}
