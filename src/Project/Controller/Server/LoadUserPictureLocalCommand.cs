/*
 * Downloads the profile picture from the authentication module's PhotoUrl. It dispatches
 * ChangeProfileImage with the texture, or with no payload when the URL is null or empty.
 */
using Assets.Scripts.Project.Events;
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
    public class LoadUserPictureLocalCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IAuthenticationModule authModule { set; get; }

        public override void Execute()
        {
            string photoUrl = authModule.PhotoUrl;

            // With no URL, the event fires with no texture and the command returns without
            // starting a download.
            if (string.IsNullOrEmpty(photoUrl))
            {
                dispatcher.Dispatch(ServerEvent.ChangeProfileImage);
                return;
            }

            // The coroutine is hosted on the ContextView component because the command itself
            // cannot run one.
            MonoBehaviour mb = contextView.GetComponent<ContextView>();
            mb.StartCoroutine(FetchProfilePic(photoUrl));
        }

        IEnumerator FetchProfilePic(string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                Texture2D profilePic = www.texture;

                dispatcher.Dispatch(ServerEvent.ChangeProfileImage, profilePic);

                // Release is called only after the texture event, once the coroutine resumes.
                Release();
            }
        }
    }
}
