namespace Assets.Scripts.Project.View.AmmunitionShop
{
    /// <summary>
    /// Buy and close actions on the ammunition shop.
    /// </summary>
    public enum AmmunitionShopEvent
    {
        Buy,
        Back,
    }
}
