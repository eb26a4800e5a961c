/*
 * Button view for a Game Center sign-in toggle. A click is raised as GameCenterToggleEvent.Click
 * on the view's own dispatcher, and SetKey relabels the button through a Translate component on
 * this object or its children.
 */
using Assets.Scripts.Core.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;

namespace Assets.Scripts.Service.Authentication.View
{
    public class GameCenterToggleView : EventView
    {
        public Text Label;
        public TextMeshProUGUI TMPLabel;
        public GameObject LogoutButton;


        public void OnButtonClick()
        {
            dispatcher.Dispatch(GameCenterToggleEvent.Click);
        }

        public void SetKey(string key)
        {
            // Throws NullReferenceException if no Translate exists on this object or its children.
            GetComponentInChildren<Translate>().SetKey(key);
        }
    }
}
