/*
 * Button view for Google Play sign-in. OnButtonClick raises GooglePlayToggleEvent.Click, which
 * GooglePlayToggleMediator handles, and SetKey changes the label through the child Translate
 * component. LogoutButton is shown or hidden by that mediator.
 */
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Service.Authentication.Providers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;

namespace Assets.Scripts.Service.Authentication.View
{
    public class GooglePlayToggleView : EventView
    {
        public Text Label;
        public TextMeshProUGUI TMPLabel;
        public GameObject LogoutButton;


        public void OnButtonClick()
        {
            dispatcher.Dispatch(GooglePlayToggleEvent.Click);
        }

        public void SetKey(string key)
        {
            GetComponentInChildren<Translate>().SetKey(key);
        }
    }
}
