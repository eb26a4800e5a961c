using strange.extensions.mediation.impl;
using TMPro;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Button that steps to the next language; Label shows the current language code.
    /// </summary>
    public class LanguageSelectorView : EventView
    {
        public TextMeshProUGUI Label;

        public void OnClick()
        {
            dispatcher.Dispatch(LanguageSelectorEvent.Update);
        }
    }
}
