/*
 * Names quest progress signals: completion, destroyed objects, collected items, deaths, arrival,
 * timeout, revival and firing.
 */
namespace Assets.Scripts.Project.Manager.Quest
{
    public enum QuestEvent
    {
        Completed,
        ObjectDestroyed,
        ItemCollected,
        TrooperDead,
        EnemyDead,
        HostageDead,
        ArrivedAtLocation,
        Timeout,
        Revived,
        Fired,
    }
}
