/*
 * Pooled enemy kinds: Warrior 0, Guardian 1, Sniper 2, Big 3.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Enums
{
    public enum PoolEnemyTypes
    {
        Warrior,
        Guardian,
        Sniper,
        Big
    }
   
}
