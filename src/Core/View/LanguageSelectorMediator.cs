/*
 * Relays the selector's tap from the view's local dispatcher to the context dispatcher, where the
 * language command is bound. It listens there for LanguageChanged, then stores and shows the new
 * code. The label starts from the saved setting.
 */
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// A tap asks for the next language (LanguageSelectorEvent.Update runs ChangeLanguageCommand);
    /// the new language code is kept in the player's settings.
    /// </summary>
    public class LanguageSelectorMediator : EventMediator
    {
        [Inject]
        public LanguageSelectorView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LanguageSelectorEvent.Update, OnUpdate);
            dispatcher.AddListener(LocalizationEvent.LanguageChanged, OnLanguageChanged);
            view.Label.text = playerModel.Settings.Language;
        }

        private void OnUpdate()
        {
            // The same event key is re-sent on the context dispatcher; only there does it reach
            // the command.
            dispatcher.Dispatch(LanguageSelectorEvent.Update);
        }

        private void OnLanguageChanged(IEvent payload)
        {
            var code = payload.data as string;
            // Events whose data is not a string are ignored, leaving both the setting and the
            // label as they were.
            if (code == null) return;
            playerModel.Settings.Language = code;
            view.Label.text = code;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LanguageSelectorEvent.Update, OnUpdate);
            dispatcher.RemoveListener(LocalizationEvent.LanguageChanged, OnLanguageChanged);
        }
    }
}
