namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// Texts of the current language by key. A change of language dispatches
    /// LocalizationEvent.LanguageChanged with the new code.
    /// </summary>
    public interface ILocalizationService
    {
        /// <summary>
        /// The args are formatted into the text; a key with no text gives null.
        /// </summary>
        string GetText(string key, params object[] args);
        string GetDefaultLanguageCode();
        void SetLanguageByCode(string code);
        void NextLanguage();
    }
}
