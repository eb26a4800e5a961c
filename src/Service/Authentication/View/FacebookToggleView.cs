/*
 * Button view for a Facebook sign-in toggle. A click is raised as FacebookToggleEvent.Click on the
 * view's own dispatcher, and SetKey relabels the button through a Translate component on this
 * object or its children.
 */
using Assets.Scripts.Core.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;

namespace Assets.Scripts.Service.Authentication.View
{
    public class FacebookToggleView : EventView
    {
        public Text Label;
        public TextMeshProUGUI TMPLabel;
        public GameObject LogoutButton;


        public void OnButtonClick()
        {
            dispatcher.Dispatch(FacebookToggleEvent.Click);
        }

        public void SetKey(string key)
        {
            // Uses the first Translate found on this object or its children, and throws
            // NullReferenceException if there is none.
            GetComponentInChildren<Translate>().SetKey(key);
        }
    }
}
