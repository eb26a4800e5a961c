namespace Assets.Scripts.Project.View.AmmunitionShop
{
    /// <summary>
    /// Buy action on the ammunition shop.
    /// </summary>
    public enum AmmunitionShopEvent
    {
        Buy,
    }
}
