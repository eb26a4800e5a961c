/*
 * Names medal shop screen signals for an effect sound and going back.
 */
namespace Assets.Scripts.Project.View.MedalShop
{
    public enum MedalShopScreenEvent
    {
        EffectSound,
        Back
    }
}
