/*
 * Purchase outcomes: Completed is 0, DataReady 1 and Failed 2.
 */
namespace Assets.Scripts.Service.Purchase
{
    public enum PurchaseEvent
    {
        Completed,
        DataReady,
        Failed
    }
}
