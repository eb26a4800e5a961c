// Stand-in for Smart Localization: the game only imports the namespace (using SmartLocalization;).
namespace SmartLocalization
{
	/// <summary>Marker so the namespace exists in the stand-in assembly.</summary>
	public static class SmartLocalizationNamespace { }
}
