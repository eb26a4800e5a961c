/*
 * Names the gun shop actions Buy and Equip, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopEvent
    {
        Buy,
        Equip
    }
}
