/*
 * Names coin shop screen signals for an effect sound and going back.
 */
namespace Assets.Scripts.Project.View.CoinShop
{
    public enum CoinShopScreenEvent
    {
        EffectSound,
        Back
    }
}
