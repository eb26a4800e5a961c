/*
 * Flags the player as new when PlayerPrefs holds no key named after the application identifier,
 * then dispatches UserChecked.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class CheckUserCommand : EventCommand
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            // Only whether the key exists matters; its stored value is never read.
            playerModel.IsNewUser = !PlayerPrefs.HasKey(Application.identifier) ;
            dispatcher.Dispatch(SystemEvent.UserChecked);
        }
    }
}
