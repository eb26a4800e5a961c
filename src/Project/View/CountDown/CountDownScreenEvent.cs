/*
 * Names countdown screen outcomes: timeout, close, or revive by ad or by coin.
 */
namespace Assets.Scripts.Project.View.CountDown
{
    public enum CountDownScreenEvent
    {
        TimeOut,
        Close,
        ReviveAd,
        ReviveCoin
    }
}
