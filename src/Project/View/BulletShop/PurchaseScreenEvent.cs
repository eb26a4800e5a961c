/*
 * Names purchase screen signals for an effect sound and going back.
 */
namespace Assets.Scripts.Project.View.BulletShop
{
    public enum PurchaseScreenEvent
    {
        EffectSound,
        Back,
    }
}
