/*
 * Names the ad show modes Now, Timer and Counter, which are passed to IAdService.Show.
 */
namespace Assets.Scripts.Service.Ad.Enums
{
    public enum AdShowType
    {
        Now,
        Timer,
        Counter
    }
}
