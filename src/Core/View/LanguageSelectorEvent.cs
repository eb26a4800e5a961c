/*
 * Language selector event enum with one member, Update, valued 0.
 */
namespace Assets.Scripts.Core.View
{
    public enum LanguageSelectorEvent
    {
        Update
    }
}
