/*
 * Pool states: Sleep is 0, which makes it the default, and Wake is 1.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public enum PoolState
    {
        Sleep,
        Wake
    }
}
