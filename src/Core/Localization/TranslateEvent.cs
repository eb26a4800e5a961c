/*
 * Localization event enum: KeyChanged is 0 and Start is 1.
 */
namespace Assets.Scripts.Core.Localization
{
	public enum TranslateEvent
	{
		KeyChanged,
		Start
	}
}
