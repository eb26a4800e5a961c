/*
 * String keys for three advertisement placement kinds: rewarded, interstitial and banner.
 */
namespace Assets.Scripts.Project.Enums
{
    public class AdZone
    {
        public const string Rewarded = "Rewarded";
        public const string Intersititial = "Intersititial";
        public const string Banner = "Banner";
    }
}
