/*
 * Turns lobby screen input into events. The start button and the Escape key first request the
 * "button" sound, then dispatch start or quit, and the Facebook and chat handlers dispatch their
 * own events. The Facebook and chat buttons are shown or hidden together with a 0.3 s scale tween.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyScreenView : EventView
    {
        public Transform FacebookButton;
        public Transform ChatButton;
        public void OnGameStartClicked()
        {
            dispatcher.Dispatch(LoobyScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(LoobyScreenEvent.GameStart);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                dispatcher.Dispatch(LoobyScreenEvent.EffectSound, "button");
                dispatcher.Dispatch(LoobyScreenEvent.Quit);
            }
        }
        
        public void ShowFacebookButton()
        {
            // Deactivating and zeroing the scale first makes the pop-in start from nothing even if
            // the button was already visible.
            FacebookButton.gameObject.SetActive(false);
            FacebookButton.localScale = Vector3.zero;
            FacebookButton.gameObject.SetActive(true);
            FacebookButton.DOScale(Vector3.one, .3f).SetEase(Ease.InBack);
            
            ChatButton.gameObject.SetActive(false);
            ChatButton.localScale = Vector3.zero;
            ChatButton.gameObject.SetActive(true);
            ChatButton.DOScale(Vector3.one, .3f).SetEase(Ease.InBack);
            
        }

        public void DisableFacebookButton()
        {
            // Only the Facebook button, at once and without a tween; the chat button keeps its
            // state.
            FacebookButton.gameObject.SetActive(false);
        }

        public void OnClickFacebook()
        {
            dispatcher.Dispatch(LoobyScreenEvent.Facebook);
        }

        public void HideFacebookButton()
        {
            // The objects are deactivated only when their shrink tweens finish.
            FacebookButton.DOScale(Vector3.zero, .3f).SetEase(Ease.InBack).OnComplete(()=>{FacebookButton.gameObject.SetActive(false);});
            ChatButton.DOScale(Vector3.zero, .3f).SetEase(Ease.InBack).OnComplete(()=>{ChatButton.gameObject.SetActive(false);});
        }

        public void OnClickChat()
        {
            dispatcher.Dispatch(LoobyScreenEvent.Chat);
        }
    }
}
