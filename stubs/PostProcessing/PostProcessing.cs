// Stand-in for Unity's Post Processing Stack v1: the game only imports the namespace (using UnityEngine.PostProcessing;).
namespace UnityEngine.PostProcessing
{
	/// <summary>Marker so the namespace exists in the stand-in assembly.</summary>
	public static class PostProcessingNamespace { }
}
