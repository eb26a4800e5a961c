/*
 * Lists the top bar items; IViewModel.ChangeTopBar takes an array of these values to set the bar's
 * layout.
 */
namespace Assets.Scripts.Project.View.TopBar
{
    public enum TopBarElements
    {
        Profile,
        Medal,
        Bullet,
        Coin,
        Settings,
    }
}
