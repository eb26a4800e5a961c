using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine.UI;

namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Shows the text of Key on the label it sits on; its mediator looks the text up.
    /// </summary>
    public class Translate : EventView
    {
        public string Key;

        protected override void Start()
        {
            base.Start();
            dispatcher.Dispatch(TranslateEvent.Start);
        }

        public void SetKey(string key)
        {
            Key = key;
            dispatcher.Dispatch(TranslateEvent.KeyChanged);
        }

        public void SetText(string text)
        {
            var tmpLabel = GetComponent<TextMeshProUGUI>();
            if (tmpLabel != null)
            {
                tmpLabel.text = text;
                return;
            }

            var label = GetComponent<Text>();
            if (label != null) label.text = text;
        }
    }
}
