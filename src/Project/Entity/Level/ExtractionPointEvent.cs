/*
 * Extraction point event enum whose only member, Reached, equals 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	public enum ExtractionPointEvent
	{
		Reached
	}
}
