/*
 * Loads the player's profile picture from the URL held in the player model. It dispatches
 * ChangeProfileImage with the downloaded texture, or with no payload when there is no URL.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using Assets.Scripts.Service.Authentication;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections;

namespace Assets.Scripts.Project.Controller.Server
{
    public class LoadUserPictureCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IAuthenticationModule authModule { set; get; }

        [Inject]
        public IPlayerModel playerModel { set; get; }


        public override void Execute()
        {
            string photoUrl = playerModel.Player.PhotoUrl;

            if (string.IsNullOrEmpty(photoUrl))
            {
                dispatcher.Dispatch(ServerEvent.ChangeProfileImage);
                return;
            }

            // The command is not a MonoBehaviour, so the coroutine runs on the ContextView
            // component of the context view object.
            MonoBehaviour mb = contextView.GetComponent<ContextView>();
            mb.StartCoroutine(FetchProfilePic(photoUrl));
        }

        IEnumerator FetchProfilePic(string url)
        {
            using (WWW www = new WWW(url))
            {
                // Yielding the WWW resumes the coroutine once the download has finished.
                yield return www;
                Texture2D profilePic = www.texture;

                dispatcher.Dispatch(ServerEvent.ChangeProfileImage, profilePic);

                // Release ends the command from inside the coroutine, after the image event.
                Release();
            }
        }

    }
}
