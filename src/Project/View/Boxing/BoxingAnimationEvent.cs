/*
 * Holds the single boxing animation signal, Hit, valued 0.
 */
namespace Assets.Scripts.Project.View.Boxing
{
    public enum BoxingAnimationEvent
    {
        Hit,
    }
}
