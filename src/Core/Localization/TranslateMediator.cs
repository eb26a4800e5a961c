using Assets.Scripts.Service.Localization;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Fills a Translate label when it starts, when its key changes and when the language
    /// changes. A key with no text shows the key itself.
    /// </summary>
    public class TranslateMediator : EventMediator
    {
        [Inject]
        public Translate view { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TranslateEvent.Start, UpdateText);
            view.dispatcher.AddListener(TranslateEvent.KeyChanged, UpdateText);
            dispatcher.AddListener(LocalizationEvent.LanguageChanged, UpdateText);
        }

        private void UpdateText()
        {
            if (string.IsNullOrEmpty(view.Key)) return;
            view.SetText(localizationService.GetText(view.Key) ?? view.Key);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TranslateEvent.Start, UpdateText);
            view.dispatcher.RemoveListener(TranslateEvent.KeyChanged, UpdateText);
            dispatcher.RemoveListener(LocalizationEvent.LanguageChanged, UpdateText);
        }
    }
}
