namespace Assets.Scripts.Core.Manager.Screen
{
    /// <summary>
    /// Screens opened by name; the member names are the panel names.
    /// </summary>
    public enum ScreenType
    {
        BoxingScreen,
        BulletShopScreen,
        ChatPanel,
        CoinShopScreen,
        LevelScreen,
        LoadingScreen,
        LobbyScreen,
        MedalShopScreen,
        ProfileScreen,
        SettingsScreen,
        TeamScreen,
        TrooperScreen
    }
}
