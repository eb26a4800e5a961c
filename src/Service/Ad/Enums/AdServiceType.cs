/*
 * Lists ad service kinds, three rewarded and two interstitial, valued 0 to 4.
 */
namespace Assets.Scripts.Service.Ad.Enums
{
    public enum AdServiceType
    {
        UnityRewarded,
        AdMobRewarded,
        MelsalinRewarded,
        AdMobInterstitial,
        MelsalinInterstitial
    }
}
