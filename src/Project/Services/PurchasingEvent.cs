/*
 * Names purchase stages: started, approved, completed, canceled and failed.
 */
namespace Assets.Scripts.Project.Services
{
    public enum PurchasingEvent
    {
        Started,
        Approved,
        Completed,
        Canceled,
        Failed
    }
}
