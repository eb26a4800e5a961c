/*
 * Names settings panel actions: back, debug, reset and send mail.
 */
namespace Assets.Scripts.Project.View.Settings
{
    public enum SettingsPanelEvent
    {
        Back,
        Debug,
        Reset,
        SendMail,
    }
}
