/*
 * Single localization event, LanguageChanged, valued 0.
 */
namespace Assets.Scripts.Service.Localization
{
    public enum LocalizationEvent
    {
        LanguageChanged
    }
}
