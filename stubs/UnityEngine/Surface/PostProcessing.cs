// Stands in for the UnityEngine.PostProcessing namespace (the game only imports it): one blank behaviour so the
// namespace exists in the stand-in assembly.
namespace UnityEngine.PostProcessing
{
	public sealed class PostProcessingBehaviour : MonoBehaviour
	{
	}
}
