/*
 * Keeps one language's texts in _texts, loaded lazily: the first GetText loads the device default,
 * and SetLanguageByCode or NextLanguage reloads and dispatches the change. Every code is checked
 * against Languages first, so _code only ever holds a listed code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// Reads each language's texts from Resources/Localization/&lt;code&gt;. An unknown code falls
    /// back to English.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private const string FallbackCode = "en";
        private static readonly string[] Languages = { "en", "tr" };

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private string _code;
        private Dictionary<string, string> _texts;

        public string GetText(string key, params object[] args)
        {
            if (_texts == null) Load(GetDefaultLanguageCode());

            string text;
            if (key == null || !_texts.TryGetValue(key, out text))
            {
                Debug.LogWarning("No text for key " + key + " in " + _code);
                return null;
            }

            // Without args the text is returned untouched, so its braces need no escaping; with
            // args "Level {0}" and 3 gives "Level 3".
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>
        /// The device's language when there are texts for it, else English.
        /// </summary>
        public string GetDefaultLanguageCode()
        {
            var code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return Array.IndexOf(Languages, code) >= 0 ? code : FallbackCode;
        }

        public void SetLanguageByCode(string code)
        {
            if (Array.IndexOf(Languages, code) < 0) code = FallbackCode;
            // No reload and no event for the same language, e.g. an unlisted code while English is
            // current.
            if (code == _code) return;

            Load(code);
            dispatcher.Dispatch(LocalizationEvent.LanguageChanged, _code);
        }

        public void NextLanguage()
        {
            // Before any load, cycling starts from the device default; from en, index 0 gives (0 +
            // 1) % 2 = 1, tr, and tr wraps back to en.
            var index = Array.IndexOf(Languages, _code ?? GetDefaultLanguageCode());
            SetLanguageByCode(Languages[(index + 1) % Languages.Length]);
        }

        private void Load(string code)
        {
            var data = Resources.Load<LanguageTexts>("Localization/" + code);
            // A missing asset or null Texts leaves an empty table, so later lookups log and return
            // null.
            _texts = data != null && data.Texts != null ? data.Texts : new Dictionary<string, string>();
            _code = code;
        }
    }
}
