/*
 * Names shop item signals: effect sound, buy, update and upgrade.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopItemEvent
    {
        EffectSound,
        Buy,
        Update,
        Upgrade,
    }
}
