/*
 * Fuel tank prop that is destroyed exactly as a Mast is.
 */
namespace Assets.Scripts.Project.Entity.Enemy.Item
{
    public class FuelTank : Mast
    {
    }
}
