/*
 * Gender values: Unknown is 0 and so the default, Male is 1 and Female is 2.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
