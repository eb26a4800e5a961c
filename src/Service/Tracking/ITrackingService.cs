namespace Assets.Scripts.Service.Tracking
{
    /// <summary>
    /// Records one analytics event; the labels are optional.
    /// </summary>
    public interface ITrackingService
    {
        void Event(string category, string action, string label = null, string label2 = null);
    }
}
