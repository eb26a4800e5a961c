/*
 * Names trooper screen actions: back, weapon and armor tabs, page turns, training, effect sound,
 * weapon id update, gun shop, upgrade info and trooper selection.
 */
namespace Assets.Scripts.Project.View.Trooper
{
    public enum TrooperScreenEvent
    {
        Back,
        WeaponTab,
        ArmorTab,
        RightPage,
        LeftPage,
        Train,
        EffectSound,
        UpdateWeaponId,
        GunShop,
        UpgradeInfo,
        SellectTrooper,
    }
}
