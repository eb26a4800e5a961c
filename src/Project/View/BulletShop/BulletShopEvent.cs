/*
 * Holds the bullet shop's single action, Buy, valued 0.
 */
namespace Assets.Scripts.Project.View.BulletShop
{
    public enum BulletShopEvent
    {
        Buy
    }
}
