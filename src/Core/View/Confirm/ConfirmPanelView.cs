/*
 * Holds the panel's text and button references and turns button clicks into local Confirm and
 * Cancel events for its mediator. The text setters write only non-empty values, so the mediator
 * can pass a vo's unset fields straight through. The vo property carries the panel's data from
 * whoever opens the panel to its mediator.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core.View.Confirm
{
    /// <summary>
    /// Confirm panel, and the alert panel when ShowCancelButton is off. An empty label keeps the
    /// prefab's own text.
    /// </summary>
    public class ConfirmPanelView : EventView, IConfirmPanelView
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI ConfirmButtonText;
        public TextMeshProUGUI CancelButtonText;
        public GameObject CancelButton;
        public Image Icon;
        public bool ShowCancelButton = true;

        public IPanelVo vo { get; set; }

        public string Title
        {
            set { if (!string.IsNullOrEmpty(value)) TitleText.text = value; }
        }

        public string Description
        {
            set { if (!string.IsNullOrEmpty(value)) DescriptionText.text = value; }
        }

        public string ConfirmButtonLabel
        {
            set { if (!string.IsNullOrEmpty(value)) ConfirmButtonText.text = value; }
        }

        public string CancelButtonLabel
        {
            set { if (!string.IsNullOrEmpty(value)) CancelButtonText.text = value; }
        }

        public string IconName
        {
            // Only the icon's visibility follows the name. A non-empty name shows Icon, and null
            // or empty hides it; the sprite itself is not changed here.
            set { Icon.gameObject.SetActive(!string.IsNullOrEmpty(value)); }
        }

        protected override void Start()
        {
            base.Start();
            CancelButton.SetActive(ShowCancelButton);
        }

        public void OnConfirmClick()
        {
            dispatcher.Dispatch(ConfirmPanelEvent.Confirm);
        }

        public void OnCancelClick()
        {
            dispatcher.Dispatch(ConfirmPanelEvent.Cancel);
        }
    }
}
