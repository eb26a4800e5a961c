namespace Assets.Scripts.Service.Authentication.View
{
    /// <summary>
    /// Click is the only member and equals 0, the default value.
    /// </summary>
    public enum GameCenterToggleEvent
    {
        Click
    }
}
