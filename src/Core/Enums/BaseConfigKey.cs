/*
 * Four configuration key names, implicitly numbered 0 to 3 in declaration order.
 */
namespace Assets.Scripts.Core.Enums
{
    public enum BaseConfigKey
    {
        ShowRateUsPanelAfterEveryLevel,
        Version,
        OtherGames,
        OtherGamesData
    }
}
