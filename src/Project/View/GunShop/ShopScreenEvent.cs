/*
 * Names gun shop screen signals for an effect sound and going back.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopScreenEvent
    {
        EffectSound,
        Back
    }
}
