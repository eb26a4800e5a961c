/*
 * Holds the one quest manager signal, StartTimer, valued 0.
 */
namespace Assets.Scripts.Project.Manager.Quest
{
    public enum QuestManagerEvent
    {
        StartTimer,
    }
}
