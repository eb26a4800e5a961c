/*
 * Schedules and cancels notifications by int id, so the same id links a Schedule to its Cancel;
 * the delay is given in seconds.
 */
namespace Assets.Scripts.Service.Notification
{
    public interface INotificationService
    {
        void Cancel ( int id );
        void Schedule ( int id, int afterSeconds, string message );
    }
}
